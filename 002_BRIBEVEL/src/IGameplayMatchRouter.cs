/*
 * Sends one message of a given type to each listed connection id.
 */
using UnityEngine.Networking;

public interface IGameplayMatchRouter {
    void SendMessage(short msgType, MessageBase message, params int[] connectionIds);
}
