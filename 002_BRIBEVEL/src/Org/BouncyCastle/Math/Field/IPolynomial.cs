/*
 * Describes a polynomial by its degree and the exponents of the terms it contains.
 */
namespace Org.BouncyCastle.Math.Field
{
    public interface IPolynomial
    {
        int Degree { get; }
        int[] GetExponentsPresent();
    }
}
