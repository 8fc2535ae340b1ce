/*
 * Groups six reactive cleanups. Each is triggered by incoming player remote state and destroys
 * history entries of its own input kind whose simulation tick is at or before the remote tick.
 */
using Entitas;

public class ClientInputHistoryCleanupSystems : Feature
{
    public ClientInputHistoryCleanupSystems(Contexts contexts) : base("Client Input History Cleanup Systems")
    {
        Add(new ClientMoveInputHistoryCleanupSystem(contexts.history, contexts.remoteState));
        Add(new ClientStrokeInputHistoryCleanupSystem(contexts.history, contexts.remoteState));
        Add(new ClientThrowInputHistoryCleanupSystem(contexts.history, contexts.remoteState));
        Add(new ClientReceiveBallInputHistoryCleanupSystem(contexts.history, contexts.remoteState));
        Add(new ClientEmojiInputHistoryCleanupSystem(contexts.history, contexts.remoteState));
        Add(new ClientForfeitInputHistoryCleanupSystem(contexts.history, contexts.remoteState));
    }
}
