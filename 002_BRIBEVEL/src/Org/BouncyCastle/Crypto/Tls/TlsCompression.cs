using System.IO;

namespace Org.BouncyCastle.Crypto.Tls
{
    /// <summary>
    /// A stream-based compression/decompression interface in support of TLS.
    /// </summary>
    /// <remarks>
    /// Use an instance created by TlsCompressionFactory, or by a custom implementation
    /// of that class.
    /// </remarks>
    public interface TlsCompression
    {
        /// <summary>
        /// Takes and returns a Stream, so compression can be layered over an existing stream.
        /// </summary>
        Stream Compress(Stream output);
        Stream Decompress(Stream output);
    }
}
