using System;

using Org.BouncyCastle.Asn1.X509;

namespace Org.BouncyCastle.Crypto.Tls
{
    /// <summary>
    /// The bool result decides whether certs are accepted for targetUri.
    /// </summary>
    public interface ICertificateVerifyer
    {
        /// <param name="targetUri">the URI being connected to</param>
        /// <param name="certs">The org.bouncycastle.asn1.x509.Certificate
        /// objects received from the peer</param>
        bool IsValid(Uri targetUri, X509CertificateStructure[] certs);
    }
}
