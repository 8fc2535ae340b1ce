namespace Org.BouncyCastle.Crypto
{
	/// <summary>Implementers of this interface are used to create IVerifier instances.</summary>
	/// <seealso cref="IVerifierFactory"/>
	public interface IVerifierFactoryProvider
	{
		/// <summary>
		/// Return a verifier factory configured for the passed in algorithm details.
		/// </summary>
		/// <param name="algorithmDetails">
        /// An algorithm identifier with parameters, if any.
		/// </param>
		/// <returns>An IVerifierFactory with an appropriate configuration.</returns>
		IVerifierFactory CreateVerifierFactory(object algorithmDetails);
	}
}
