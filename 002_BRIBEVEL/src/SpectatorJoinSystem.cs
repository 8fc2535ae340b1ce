/*
 * Mirrors spectators into the game context from server callbacks rather than from Execute. A join
 * adds an entity with the spectator's ID, and a leave destroys every entity with that ID.
 */
using System.Collections.Generic;
using Entitas;

public class SpectatorJoinSystem : IExecuteSystem {
    private IGameplayMatchServer _server;
    private GameContext _gameContext;
    
    public SpectatorJoinSystem(IGameplayMatchServer server, GameContext gameContext) {
        _server = server;
        _gameContext = gameContext;
        _server.OnSpectatorJoinHandler += SpectatorJoined;
        _server.OnSpectatorLeftHandler += SpectatorLeft;
    }

    ~SpectatorJoinSystem() {
        _server.OnSpectatorJoinHandler -= SpectatorJoined;
        _server.OnSpectatorLeftHandler -= SpectatorLeft;
    }

    public void Execute() {
    }

    private void SpectatorJoined(short playerId) {
        _gameContext.CreateEntity().AddSpectator(playerId);
    }

    private void SpectatorLeft(short playerId) {
        // The entities are copied to a list first, since destroying an entity changes the index
        // set being iterated.
        var entities = new List<GameEntity>(_gameContext.GetEntitiesWithSpectator(playerId));
        foreach (var e in entities) {
            e.Destroy();
        }
    }
}
