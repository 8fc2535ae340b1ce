/*
 * Connection with an id, whose Send returns a bool for one typed message.
 */
using UnityEngine.Networking;

public interface INetworkConnection
{
    int connectionId { get; }
    bool Send(short msgType, MessageBase msg);
}
