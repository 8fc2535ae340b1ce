/*
 * Bundles the client's history writing in this order: ball and player state snapshots, then the
 * input history writers, then the input history cleanup feature.
 */
using Entitas;

public class ClientHistoryWriterSystems : Feature
{
    public ClientHistoryWriterSystems(Contexts contexts) : base("Client History Systems")
    {
        Add(new BallHistoryWriterSystem(contexts.game, contexts.history));
        Add(new PlayerHistoryWriterSystem(contexts.game, contexts.history, contexts.input));
        Add(new ClientInputHistoryWriterSystems(contexts));
        Add(new ClientInputHistoryCleanupSystems(contexts));
    }
}
