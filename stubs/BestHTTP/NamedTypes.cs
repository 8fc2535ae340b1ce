// Stand-in for the BestHTTP classes that only the project's BestHTTP type files name (in their
// delegates and interfaces): the types alone, nothing the project calls.
namespace BestHTTP
{
    public class ConnectionBase
    {
    }
}

namespace BestHTTP.ServerSentEvents
{
    public class EventSource
    {
    }

    public class Message
    {
    }
}

namespace BestHTTP.SignalR
{
    public class Connection
    {
    }
}

namespace BestHTTP.SignalR.Authentication
{
    public interface IAuthenticationProvider
    {
    }
}

namespace BestHTTP.SignalR.Hubs
{
    public class Hub
    {
    }
}

namespace BestHTTP.SignalR.Messages
{
    public class ClientMessage
    {
    }

    public class MethodCallMessage
    {
    }

    public class FailureMessage
    {
    }

    public class ProgressMessage
    {
    }

    public class ResultMessage
    {
    }
}

namespace BestHTTP.SignalR.Transports
{
    public class TransportBase
    {
    }

    public enum TransportStates
    {
    }
}

namespace BestHTTP.SocketIO
{
    public class Socket
    {
    }

    public class Packet
    {
    }
}

namespace BestHTTP.WebSocket
{
    public class WebSocket
    {
    }

    public class WebSocketResponse
    {
    }
}

namespace BestHTTP.WebSocket.Frames
{
    public class WebSocketFrame
    {
    }

    public class WebSocketFrameReader
    {
    }
}
