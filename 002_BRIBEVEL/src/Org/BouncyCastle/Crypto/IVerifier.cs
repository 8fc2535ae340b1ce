namespace Org.BouncyCastle.Crypto
{
	/// <summary>General interface for processing the signature block produced with an IVerifierFactory.</summary>
	public interface IVerifier
	{
		/// <summary>Return true if the data verifies as matching the signature in the signature block, false otherwise.</summary>
		bool IsVerified(byte[] data);

		/// <summary>Return true if source matches the signature in the signature block, false otherwise.</summary>
		bool IsVerified(byte[] source, int off, int length);
	}
}
