namespace Org.BouncyCastle.Crypto.Modes.Gcm
{
    /// <summary>Interface for GCM exponentiator implementations.</summary>
    public interface IGcmExponentiator
    {
		/// <summary>Initialise the exponentiator with the exponentiator base.</summary>
		void Init(byte[] x);

		/// <summary>
		/// Multiply by the fixed exponentiator.
		/// </summary>
		/// <param name="pow">The amount to raise the exponentiator by.</param>
		/// <param name="output">The value to exponentiate.</param>
		void ExponentiateX(long pow, byte[] output);
	}
}
