/*
 * On a StartRally state, clears every player's stroker and receiver roles, time surplus and Server
 * component. It then gives the player named by ServerId a fresh Server component.
 */
using Entitas;
using UnityEngine;

public class StartRallySystem : IExecuteSystem {
    private GameContext _gameContext;
    private IGroup<GameEntity> _playerGroup;
    private IGroup<GameStateEntity> _startRallyGroup;

    public StartRallySystem(GameContext gameContext, GameStateContext gameStateContext) {
        _gameContext = gameContext;
        _playerGroup = gameContext.GetGroup(GameMatcher.Player);
        _startRallyGroup = gameStateContext.GetGroup(GameStateMatcher.StartRally);
    }

    public void Execute() {
        foreach (GameStateEntity startRallyGameState in _startRallyGroup) {
            foreach (GameEntity player in _playerGroup.GetEntities()) {
                player.isStroker = false;
                player.isReceiver = false;
                if (player.hasTimeSurplus)
                    player.RemoveTimeSurplus();
                // Every Server must be removed first, because AddServer throws if the chosen
                // player already has one.
                if (player.hasServer)
                    player.RemoveServer();
            }

            int serverId = startRallyGameState.startRally.ServerId;
            // SingleEntity expects exactly one player with that id.
            _gameContext.GetEntitiesWithPlayer(serverId).SingleEntity().AddServer(0);
        }
    }
}
