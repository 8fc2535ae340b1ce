/*
 * Types for the Socket.IO client: error codes, acknowledgement and event callback shapes, a
 * list-based JSON encoder contract, and transport states and kinds.
 */
using System.Collections.Generic;

namespace BestHTTP.SocketIO
{
    public enum SocketIOErrors
    {
        UnknownTransport = 0,
        UnknownSid = 1,
        BadHandshakeMethod = 2,
        BadRequest = 3,
        Internal = 4,
        User = 5,
        Custom = 6,
    }
}

namespace BestHTTP.SocketIO.Events
{
    /// <summary>
    /// Both callbacks share one shape: the socket, the packet and a params array of arguments.
    /// </summary>
    public delegate void SocketIOAckCallback(Socket socket, Packet packet, params object[] args);
    public delegate void SocketIOCallback(Socket socket, Packet packet, params object[] args);
}

namespace BestHTTP.SocketIO.JsonEncoders
{
    /// <summary>
    /// Works on List&lt;object&gt;, so payloads are handled as ordered argument lists.
    /// </summary>
    public interface IJsonEncoder
    {
        List<object> Decode(string json);
        string Encode(List<object> obj);
    }
}

namespace BestHTTP.SocketIO.Transports
{
    public enum TransportStates
    {
        Connecting = 0,
        Opening = 1,
        Open = 2,
        Closed = 3,
        Paused = 4,
    }

    public enum TransportTypes
    {
        Polling = 0,
        WebSocket = 1,
    }
}
