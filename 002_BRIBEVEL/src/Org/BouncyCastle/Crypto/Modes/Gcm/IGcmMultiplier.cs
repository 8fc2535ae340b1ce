namespace Org.BouncyCastle.Crypto.Modes.Gcm
{
    /// <summary>Interface for GCM multiplier implementations.</summary>
    public interface IGcmMultiplier
    {
		/// <summary>Initialise the multiplier with the multiplier base H.</summary>
		void Init(byte[] H);

		/// <summary>
		/// Multiply by the fixed multiplier.
		/// </summary>
		/// <param name="x">The value to multiply.</param>
		void MultiplyH(byte[] x);
	}
}
