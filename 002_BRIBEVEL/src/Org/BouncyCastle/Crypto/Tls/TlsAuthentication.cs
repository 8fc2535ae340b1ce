namespace Org.BouncyCastle.Crypto.Tls
{
    /// <summary>A basic interface for an expanded TLS client authentication credential.</summary>
    public interface TlsAuthentication
    {
        /// <summary>
        /// TLS sends the server Certificate before any CertificateRequest.
        /// </summary>
        void NotifyServerCertificate(Certificate serverCertificate);

        TlsCredentials GetClientCredentials(TlsContext context,
            CertificateRequest certificateRequest);
    }
}
