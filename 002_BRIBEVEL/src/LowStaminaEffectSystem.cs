/*
 * Turns each non-practice player's stamina level into a movement handicap. The ratio of current to
 * maximum stamina is passed to the configured stamina parameters, which return the handicap.
 * Players without a handicap get one only when that value is positive. Players that already have
 * one get it replaced, or removed once it falls below Mathf.Epsilon. The speed systems then read
 * the handicap to slow the player.
 */
using Entitas;
using UnityEngine;

public class LowStaminaEffectSystem : IExecuteSystem {

    private readonly GameplayConfig _config;
    private readonly IGroup<GameEntity> _playerGroup;
    private readonly IGroup<GameEntity> _playerHandicappedGroup;

    public LowStaminaEffectSystem(GameplayConfig config, GameContext gameContext) {
        _config = config;
        _playerGroup = gameContext.GetGroup(GameMatcher
            .AllOf(GameMatcher.Stamina, GameMatcher.Clockable)
            .NoneOf(GameMatcher.MovementHandicap, GameMatcher.PracticePlayer));
        _playerHandicappedGroup = gameContext.GetGroup(GameMatcher
            .AllOf(GameMatcher.Stamina, GameMatcher.MovementHandicap, GameMatcher.Clockable)
            .NoneOf(GameMatcher.PracticePlayer));
    }
    
    public void Execute() {
        // An entity given a handicap here joins the handicapped group at once, so the second loop
        // below visits it again in the same tick.
        foreach (var playerEntity in _playerGroup.GetEntities()) {
            var handicap = GetHandicap(playerEntity);
            if (handicap > 0) {
                playerEntity.AddMovementHandicap(handicap);
            }
        }
        foreach (var handicappedPlayerEntity in _playerHandicappedGroup.GetEntities()) {
            var handicap = GetHandicap(handicappedPlayerEntity);
            // Handicaps below Mathf.Epsilon count as zero, so the component is dropped rather than
            // kept at a near-zero value.
            if (handicap < Mathf.Epsilon) {
                handicappedPlayerEntity.RemoveMovementHandicap();
            } else {
                handicappedPlayerEntity.ReplaceMovementHandicap(handicap);
            }
        }
        
    }

    /// <summary>
    /// The ratio of current to maximum stamina drives the handicap, e.g. 30 of 100 passes 0.3 to
    /// GetSpeedHandicap.
    /// </summary>
    private float GetHandicap(GameEntity playerEntity) {
        return _config.StaminaParameters.GetSpeedHandicap(
            playerEntity.stamina.CurrentValue / playerEntity.stamina.MaxValue);
    }
    
}
