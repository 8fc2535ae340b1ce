/*
 * Low-level network client: it connects with success and failure callbacks, sends typed messages
 * by short id, registers or removes one handler per id, and raises disconnect and error events.
 */
using System;
using UnityEngine.Networking;
using UnityEngine.Networking.NetworkSystem;

public interface IGameClient {
    event Action OnDisconnectedHandler;
    event Action<ErrorMessage> OnErrorHandler;
    void Connect(string host, int port, Action success, Action failure);
    void Disconnect();

    void Send<T>(short type, T message) where T : MessageBase, new();
    void On<T>(short type, Action<T> callback) where T : MessageBase, new();
    void RemoveHandler(short type);
}
