/*
 * Partly restores stamina when a serve is retried or a rally starts. A configured fraction of the
 * stamina lost since the last rally snapshot is given back, capped at maximum. The result then
 * becomes the new snapshot. It runs once for each matching state entity.
 */
using Entitas;
using UnityEngine;

public class StaminaRecoverSystem : IExecuteSystem {

    private readonly GameplayConfig _config;
    private readonly IGroup<GameEntity> _playerGroup;
    private readonly IGroup<GameStateEntity> _serveGroup;

    public StaminaRecoverSystem(GameplayConfig config, GameContext gameContext, GameStateContext gameStateContext) {
        _config = config;
        _playerGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Stamina));
        _serveGroup = gameStateContext.GetGroup(GameStateMatcher.AnyOf(GameStateMatcher.RetryServe,
            GameStateMatcher.StartRally));
    }
    
    public void Execute() {
        foreach (var serverEntity in _serveGroup) {
            foreach (var playerEntity in _playerGroup) {
                var lostPoints = playerEntity.stamina.RallyValue - playerEntity.stamina.CurrentValue;
                // For example, a snapshot of 80, a current value of 50 and a ratio of 0.5 give 50
                // + 0.5 × 30 = 65.
                playerEntity.stamina.CurrentValue = Mathf.Min(
                    playerEntity.stamina.CurrentValue + _config.StaminaParameters.StaminaRallyRecoverRatio * lostPoints,
                    playerEntity.stamina.MaxValue);
                playerEntity.stamina.RallyValue = playerEntity.stamina.CurrentValue;
            }
        }
    } 

}
