namespace Org.BouncyCastle.Crypto.Tls
{
    /// <summary>A TLS client credentials implementation that provides DH agreement.</summary>
    public interface TlsAgreementCredentials : TlsCredentials
    {
        /// <summary><see cref="TlsAgreementCredentials.GenerateAgreement"/></summary>
        byte[] GenerateAgreement(AsymmetricKeyParameter peerPublicKey);
    }
}
