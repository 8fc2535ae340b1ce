namespace Org.BouncyCastle.Crypto.Tls
{
    /// <summary>
    /// SignatureAndHashAlgorithm can be null when not applicable, so callers must check it.
    /// GenerateCertificateSignature signs an already computed hash.
    /// </summary>
    public interface TlsSignerCredentials : TlsCredentials
    {

        /// <param name="hash">the hash value to be signed.</param>
        /// <returns>A buffer holding the generated signature (that does not include the hash or sig algorithm).</returns>
        byte[] GenerateCertificateSignature(byte[] hash);

        /// <summary>Modifier to get a specific <see cref="SignatureAndHashAlgorithm"/> if it is applicable.</summary>
        /// <returns>
        /// The corresponding <see cref="SignatureAndHashAlgorithm"/> if it is applicable for this instance;
        /// otherwise <c>null</c>.
        /// </returns>
        SignatureAndHashAlgorithm SignatureAndHashAlgorithm { get; }
    }
}
