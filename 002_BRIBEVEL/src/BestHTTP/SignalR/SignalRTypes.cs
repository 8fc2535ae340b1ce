/*
 * Types for the SignalR client: connection and transport enums, message kinds, protocol versions,
 * request kinds, and the callback and interface shapes shared by connections, hubs, JSON encoders
 * and messages. The top-level delegates receive the Connection as their first argument. Hubs get
 * server messages through IHub, and the hub callbacks for results, failures and progress pair the
 * original ClientMessage with the matching server reply.
 */
using System.Collections.Generic;
using BestHTTP.SignalR.Messages;

namespace BestHTTP.SignalR
{
    public enum ConnectionStates
    {
        Initial = 0,
        Authenticating = 1,
        Negotiating = 2,
        Connecting = 3,
        Connected = 4,
        Reconnecting = 5,
        Closed = 6,
    }

    public enum MessageTypes
    {
        KeepAlive = 0,
        Data = 1,
        Multiple = 2,
        Result = 3,
        Failure = 4,
        MethodCall = 5,
        Progress = 6,
    }

    public delegate void OnClosedDelegate(Connection connection);
    public delegate void OnConnectedDelegate(Connection connection);
    public delegate void OnErrorDelegate(Connection connection, string error);
    public delegate void OnNonHubMessageDelegate(Connection connection, object data);
    /// <summary>
    /// Receives the RequestTypes value, so a handler can change only some kinds of request.
    /// </summary>
    public delegate void OnPrepareRequestDelegate(Connection connection, HTTPRequest req, RequestTypes type);
    public delegate void OnStateChanged(Connection connection, ConnectionStates oldState, ConnectionStates newState);

    /// <summary>
    /// Byte-backed; protocol 2.0, 2.1 and 2.2 map to 0, 1 and 2.
    /// </summary>
    public enum ProtocolVersions : byte
    {
        Protocol_2_0 = 0,
        Protocol_2_1 = 1,
        Protocol_2_2 = 2,
    }

    public enum RequestTypes
    {
        Negotiate = 0,
        Connect = 1,
        Start = 2,
        Poll = 3,
        Send = 4,
        Reconnect = 5,
        Abort = 6,
        Ping = 7,
    }

    public enum TransportTypes
    {
        WebSocket = 0,
        ServerSentEvents = 1,
        LongPoll = 2,
    }
}

namespace BestHTTP.SignalR.Authentication
{
    public delegate void OnAuthenticationFailedDelegate(IAuthenticationProvider provider, string reason);
    public delegate void OnAuthenticationSuccededDelegate(IAuthenticationProvider provider);
}

namespace BestHTTP.SignalR.Hubs
{
    public interface IHub
    {
        Connection Connection { get; set; }
        bool Call(ClientMessage msg);
        /// <summary>
        /// Takes a ulong id, the same type as IHubMessage.InvocationId, so a hub can check whether
        /// a server reply belongs to one of its own calls.
        /// </summary>
        bool HasSentMessageId(ulong id);
        void Close();
        void OnMethod(MethodCallMessage msg);
        void OnMessage(IServerMessage msg);
    }

    public delegate void OnMethodCallCallbackDelegate(Hub hub, MethodCallMessage methodCall);
    /// <summary>
    /// The params array carries the call's arguments, which may be empty.
    /// </summary>
    public delegate void OnMethodCallDelegate(Hub hub, string method, params object[] args);
    public delegate void OnMethodFailedDelegate(Hub hub, ClientMessage originalMessage, FailureMessage error);
    public delegate void OnMethodProgressDelegate(Hub hub, ClientMessage originialMessage, ProgressMessage progress);
    public delegate void OnMethodResultDelegate(Hub hub, ClientMessage originalMessage, ResultMessage result);
}

namespace BestHTTP.SignalR.JsonEncoders
{
    /// <summary>
    /// Encode turns any object into a JSON string; DecodeMessage parses a JSON string into a
    /// key-value dictionary.
    /// </summary>
    public interface IJsonEncoder
    {
        string Encode(object obj);
        IDictionary<string, object> DecodeMessage(string json);
    }
}

namespace BestHTTP.SignalR.Messages
{
    public interface IHubMessage
    {
        ulong InvocationId { get; }
    }

    /// <summary>
    /// Parse takes untyped data, and Type tells which MessageTypes kind the message is.
    /// </summary>
    public interface IServerMessage
    {
        MessageTypes Type { get; }
        void Parse(object data);
    }
}

namespace BestHTTP.SignalR.Transports
{
    /// <summary>
    /// Reports the transport together with its previous and new state.
    /// </summary>
    public delegate void OnTransportStateChangedDelegate(TransportBase transport, TransportStates oldState, TransportStates newState);
}
