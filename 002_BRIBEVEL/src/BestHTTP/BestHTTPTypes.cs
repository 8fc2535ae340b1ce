/*
 * Shared enums, delegates and small interfaces for the HTTP client, grouped by namespace: request
 * methods, retry causes, protocol kinds, authentication types, form encodings, log levels and
 * statistics flags. The delegates fix the callback shapes a request raises around headers,
 * redirects, progress and completion, so handlers must match these signatures exactly.
 */
using System;
using System.Collections.Generic;

namespace BestHTTP
{
    internal delegate void HTTPConnectionRecycledDelegate(ConnectionBase conn);

    /// <summary>
    /// Backed by byte, so each method fits in one byte; values run from 0 to 6 in declaration
    /// order.
    /// </summary>
    public enum HTTPMethods : byte
    {
        Get = 0,
        Head = 1,
        Post = 2,
        Put = 3,
        Delete = 4,
        Patch = 5,
        Merge = 6,
    }

    public interface IProtocol
    {
        bool IsClosed { get; }
        void HandleEvents();
    }

    public delegate void OnBeforeHeaderSendDelegate(HTTPRequest req);
    /// <summary>
    /// Unlike the other callbacks this one returns a bool, letting the handler decide about the
    /// redirect to redirectUri.
    /// </summary>
    public delegate bool OnBeforeRedirectionDelegate(HTTPRequest originalRequest, HTTPResponse response, Uri redirectUri);
    public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, long downloaded, long downloadLength);
    public delegate void OnHeaderEnumerationDelegate(string header, List<string> values);
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);
    public delegate void OnUploadProgressDelegate(HTTPRequest originalRequest, long uploaded, long uploadLength);

    internal enum RetryCauses
    {
        None = 0,
        Reconnect = 1,
        Authenticate = 2,
        ProxyAuthenticate = 3,
    }

    public enum SupportedProtocols
    {
        Unknown = 0,
        HTTP = 1,
        WebSocket = 2,
        ServerSentEvents = 3,
    }
}

namespace BestHTTP.Authentication
{
    public enum AuthenticationTypes
    {
        Unknown = 0,
        Basic = 1,
        Digest = 2,
    }
}

namespace BestHTTP.Extensions
{
    public interface IHeartbeat
    {
        void OnHeartbeatUpdate(TimeSpan dif);
    }
}

namespace BestHTTP.Forms
{
    public enum HTTPFormUsage
    {
        Automatic = 0,
        UrlEncoded = 1,
        Multipart = 2,
        RawJSon = 3,
        Unity = 4,
    }
}

namespace BestHTTP.Logger
{
    /// <summary>
    /// Values rise from All at 0 to None at 5, in declaration order.
    /// </summary>
    public enum Loglevels : byte
    {
        All = 0,
        Information = 1,
        Warning = 2,
        Error = 3,
        Exception = 4,
        None = 5,
    }
}

namespace BestHTTP.Statistics
{
    /// <summary>
    /// Uses bits 1, 2 and 4 for the three areas; All is 255, every bit of the byte, so it covers
    /// all three at once.
    /// </summary>
    [Flags]
    public enum StatisticsQueryFlags : byte
    {
        Connections = 1,
        Cache = 2,
        Cookies = 4,
        All = 255,
    }
}
