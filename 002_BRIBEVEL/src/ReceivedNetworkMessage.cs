/*
 * Adapts a UNET NetworkMessage to INetworkMessage and pairs it with a connection passed in
 * separately; the loopback builds one of these for each message it delivers.
 */
using UnityEngine.Networking;

/// <summary>
/// A received message, read through the UNET message it wraps, and the connection it came from.
/// </summary>
public class ReceivedNetworkMessage : INetworkMessage
{
    private NetworkMessage _message;
    /// <summary>
    /// Returned as conn in place of the wrapped message's own connection.
    /// </summary>
    private INetworkConnection _connection;

    public ReceivedNetworkMessage(NetworkMessage message, INetworkConnection connection)
    {
        _message = message;
        _connection = connection;
    }

    public short msgType { get { return _message.msgType; } }
    public INetworkConnection conn { get { return _connection; } }
    public NetworkReader reader { get { return _message.reader; } }
    /// <summary>
    /// The loopback never sets this, so it reads as zero for loopback messages.
    /// </summary>
    public int channelId { get { return _message.channelId; } }

    public string Dump(byte[] payload, int sz)
    {
        // Passes through to the static dump and does not use the wrapped message.
        return NetworkMessage.Dump(payload, sz);
    }

    public TMsg ReadMessage<TMsg>() where TMsg : MessageBase, new()
    {
        return _message.ReadMessage<TMsg>();
    }

    public void ReadMessage<TMsg>(TMsg msg) where TMsg : MessageBase
    {
        _message.ReadMessage(msg);
    }
}
