/*
 * Marks the stroke contact moment for players in the middle of a stroke. The contact tick is the
 * stroke's start tick plus a duration in ticks for the stroke type, taken at the unscaled fixed
 * step. On that exact tick the player is flagged as stroked and movement is unlocked. Setting
 * Stroked takes the player out of the group, so this happens once per stroke.
 */
using Entitas;
using UnityEngine;

public class PlayerStrokeCollisionSystem : IExecuteSystem {
    private readonly GameContext _gameContext;
    private readonly IGroup<GameEntity> _strokingGroup;

    public PlayerStrokeCollisionSystem(GameContext gameContext) {
        _gameContext = gameContext;
        _strokingGroup = gameContext.GetGroup(
            GameMatcher.AllOf(GameMatcher.Player, GameMatcher.Stroking, GameMatcher.Clock, GameMatcher.Clockable)
                .NoneOf(GameMatcher.Stroked));
    }

    public void Execute() {
        foreach (var playerEntity in _strokingGroup.GetEntities()) {
            var contactTick = playerEntity.stroking.StartTick + 
                              StrokeDurationCalculator.GetStrokeContactTickDuration(
                                  playerEntity.stroking.StrokeType,
                                  _gameContext.timeScale.unscaledFixedDeltaTime);
            if (playerEntity.clock.Tick != contactTick) continue;
            playerEntity.isStroked = true;
            playerEntity.isLockedMovement = false;
        }
    }
}
