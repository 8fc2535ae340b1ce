/*
 * Supplies TLS client credentials for a connection's context in response to the peer's certificate
 * request.
 */
namespace Org.BouncyCastle.Crypto.Tls
{
    public interface IClientCredentialsProvider
    {
        TlsCredentials GetClientCredentials(
            TlsContext context,
            CertificateRequest certificateRequest);
    }
}
