/*
 * Registers the ball, player and game-state client systems in one Feature, in that order, giving
 * each the same client and contexts.
 */
using Entitas;

public class ClientRemoteStateParserSystems : Feature
{
    public ClientRemoteStateParserSystems(IGameplayClient client, Contexts contexts) : base(
        "Client Parser Systems")
    {
        Add(new BallStateClientSystem(client, contexts.game, contexts.remoteState, contexts.history,
            contexts.gameState));
        Add(new PlayerStateClientSystem(client, contexts.game, contexts.remoteState, contexts.history));
        Add(new GameStateClientSystem(client, contexts.gameState, contexts.remoteState));
    }
}
