/*
 * Produces a PemObject on demand for code that writes PEM output.
 */
namespace Org.BouncyCastle.Utilities.IO.Pem
{
    public interface PemObjectGenerator
    {
        PemObject Generate();
    }
}
