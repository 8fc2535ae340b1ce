namespace Org.BouncyCastle.Crypto
{
    /// <summary>
    /// Carrier class encapsulating an algorithm identifier with parameters, if any.
    /// </summary>
    public interface ISignatureFactory
    {
        /// <summary>
        /// Return an algorithm identifier with parameters where appropriate from the underlying signature.
        /// </summary>
        /// <returns>The algorithm details of the signature object.</returns>
        object AlgorithmDetails { get; }

		/// <returns>A stream calculator of signatures.</returns>
		IStreamCalculator CreateCalculator();
	}
}
