/*
 * Describes a finite field built over a subfield, together with its degree over that subfield.
 */
namespace Org.BouncyCastle.Math.Field
{
    public interface IExtensionField
        : IFiniteField
    {
        IFiniteField Subfield { get; }
        int Degree { get; }
    }
}
