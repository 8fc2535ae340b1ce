/*
 * While a retry-serve state exists, copies its try count onto the serving player and clears each
 * player's stroker and receiver roles and any time surplus.
 */
using Entitas;
using UnityEngine;

public class RetryServeSystem : IExecuteSystem {
    private IGroup<GameStateEntity> _retryServeGroup;
    private IGroup<GameEntity> _serverGroup;
    private IGroup<GameEntity> _playerGroup;

    public RetryServeSystem(GameContext gameContext, GameStateContext gameStateContext) {
        _retryServeGroup = gameStateContext.GetGroup(GameStateMatcher.RetryServe);
        _serverGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Player, GameMatcher.Server));
        _playerGroup = gameContext.GetGroup(GameMatcher.Player);
    }

    public void Execute() {
        foreach (GameStateEntity entity in _retryServeGroup) {
            // Assumes exactly one player holds Server. The count is written in place, so no
            // replace event is raised.
            _serverGroup.GetSingleEntity().server.TimesTried = entity.retryServe.TimesTried;
            foreach (GameEntity player in _playerGroup) {
                player.isStroker = false;
                player.isReceiver = false;
                // Checked first because Entitas throws when removing a component that is absent.
                if (player.hasTimeSurplus)
                    player.RemoveTimeSurplus();
            }
        }
    }
}
