/*
 * Describes an extension field together with the minimal polynomial that defines it.
 */
namespace Org.BouncyCastle.Math.Field
{
    public interface IPolynomialExtensionField
        : IExtensionField, IFiniteField
    {
        IPolynomial MinimalPolynomial { get; }
    }
}
