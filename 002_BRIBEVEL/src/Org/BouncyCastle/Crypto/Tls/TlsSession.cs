namespace Org.BouncyCastle.Crypto.Tls
{
    /// <summary>
    /// Base interface for session-related parameters negotiated during a TLS handshake.
    /// </summary>
    public interface TlsSession
    {
        /// <summary>
        /// Export the current <see cref="SessionParameters"/> for this session (including the master secret for the current
        /// connection).
        /// </summary>
        /// <returns>A snapshot of the <see cref="SessionParameters"/>, or null if the session is not resumable (more
        ///     specifically, if the current connection state lacks a session ID or master secret).</returns>
        SessionParameters ExportSessionParameters();

        /// <summary>
        /// Returns the identifier for this session (if any).
        /// </summary>
        /// <returns>The identifier for this session, or null if no identifier is available.</returns>
        byte[] SessionID { get; }

        /// <summary>
        /// Invalidate the session, prevent any future resumption.
        /// </summary>
        void Invalidate();

        /// <summary>
        /// Query whether this session can be used for a (further) resumption handshake.
        /// </summary>
        /// <returns>True if this session can be used for a (further) resumption handshake, otherwise false.</returns>
        bool IsResumable { get; }
    }
}
