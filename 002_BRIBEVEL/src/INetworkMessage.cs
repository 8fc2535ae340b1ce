/*
 * Received network message exposing its type, connection, reader and channel. It reads into a new
 * or a given MessageBase, and Dump takes a payload and size.
 */
using UnityEngine.Networking;

public interface INetworkMessage
{
    short msgType { get; }
    INetworkConnection conn { get; }
    NetworkReader reader { get; }
    int channelId { get; }

    string Dump(byte[] payload, int sz);
    TMsg ReadMessage<TMsg>() where TMsg : MessageBase, new();
    void ReadMessage<TMsg>(TMsg msg) where TMsg : MessageBase;
}
