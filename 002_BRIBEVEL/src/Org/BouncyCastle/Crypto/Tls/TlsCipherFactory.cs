namespace Org.BouncyCastle.Crypto.Tls
{
    /// <summary>
    /// An object to handle the details of creating a TLS stream cipher.
    /// </summary>
    public interface TlsCipherFactory
    {
        /// <summary>Create a <see cref="TlsCipher"/> object for a specific instance.</summary>
        /// <param name="context">the TLS context for the connection.</param>
        /// <param name="encryptionAlgorithm">the encryption algorithm to create.</param>
        /// <param name="macAlgorithm">the mac algorithm to create.</param>
        /// <remarks>
        /// Note that this is no longer used, and <see cref="DefaultTlsCipherFactory.CreateCipher(TlsContext, int, int)"/> should be overridden to
        /// construct ciphers of arbitrary type.
        /// </remarks>
        /// <exception cref="IOException"></exception>
        TlsCipher CreateCipher(TlsContext context, int encryptionAlgorithm, int macAlgorithm);
    }
}
