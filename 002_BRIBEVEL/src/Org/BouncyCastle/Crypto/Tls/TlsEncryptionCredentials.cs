namespace Org.BouncyCastle.Crypto.Tls
{
    /// <summary>
    /// A TLS client credentials implementation that provides RSA are used for encryption only.
    /// </summary>
    public interface TlsEncryptionCredentials : TlsCredentials
    {
        /// <param name="encryptedPreMasterSecret"></param>
        byte[] DecryptPreMasterSecret(byte[] encryptedPreMasterSecret);
    }
}
