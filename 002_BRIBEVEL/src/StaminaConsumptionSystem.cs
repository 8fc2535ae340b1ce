/*
 * While a ball is in game, drains stamina from players who are moving and have a stamina speed.
 * Players in recover or response time and practice players are skipped. The cost per tick grows
 * with the square of stamina speed, and stamina never goes below zero.
 */
using Entitas;
using UnityEngine;

public class StaminaConsumptionSystem : IExecuteSystem {
    private readonly GameplayConfig _config;
    private readonly GameContext _gameContext;
    private readonly IGroup<GameEntity> _staminaGroup;
    private readonly IGroup<GameEntity> _ballGroup;

    public StaminaConsumptionSystem(GameplayConfig config, GameContext gameContext) {
        _config = config;
        _gameContext = gameContext;
        _staminaGroup = gameContext.GetGroup(GameMatcher
            .AllOf(GameMatcher.Stamina, GameMatcher.Movement, GameMatcher.Clockable, GameMatcher.StaminaSpeed)
            .NoneOf(GameMatcher.RecoverTime, GameMatcher.PracticePlayer, GameMatcher.ResponseTime));
        _ballGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball, GameMatcher.InGame));
    }
    
    public void Execute() {
        // Consumption runs once per in-game ball, so with no ball in play nothing is drained.
        foreach (var ballEntity in _ballGroup) {
            foreach (var playerEntity in _staminaGroup) {
                playerEntity.stamina.CurrentValue = ConsumeStamina(playerEntity);
                
            }
        }
    }

    private float ConsumeStamina(GameEntity entity) {
        var distance = _gameContext.timeScale.scaledFixedDeltaTime * entity.staminaSpeed.Value;
        // The cost is K times the distance this step times the speed, e.g. K 0.5, step 0.02 s and
        // 5 m/s gives 0.1 m and a cost of 0.25.
        return Mathf.Max(entity.stamina.CurrentValue - _config.StaminaParameters.K * distance * entity.staminaSpeed.Value, 0);
    }
    
}
