/// <summary>
/// Contains all systems that are serialize and sent to client the state
/// </summary>
public class ServerSerializerSystems : Feature
{
    #region Lifecycle

    /// <summary>
    /// Systems run in the order added, ball first, then player, then game state, all using
    /// remoteState.
    /// </summary>
    public ServerSerializerSystems(IGameplayMatchServer server, Contexts contexts) : base("Server Serializer Systems")
    {
        Add(new BallStateSerializerSystem(server, contexts.remoteState));
        Add(new PlayerStateSerializerSystem(server, contexts.remoteState));
        Add(new GameStateSerializerSystem(server, contexts.remoteState));
    }

    #endregion
}
