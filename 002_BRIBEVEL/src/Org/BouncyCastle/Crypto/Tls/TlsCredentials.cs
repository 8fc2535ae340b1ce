using Org.BouncyCastle.Asn1.X509;

namespace Org.BouncyCastle.Crypto.Tls
{
    /// <summary>Base interface for TLS authentication credentials.</summary>
    public interface TlsCredentials
    {
        /// <summary>Returns a <see cref="Org.BouncyCastle.Asn1.X509.Certificate"/> containing the client's credentials.</summary>
		Certificate Certificate { get; }
    }
}
