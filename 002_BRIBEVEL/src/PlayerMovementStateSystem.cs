/*
 * Sets a player's recovery time after each stroke input. When a time surplus is present, the base
 * time comes from the surplus, mapped through a config curve between the terrain-scaled minimum
 * and maximum; otherwise it is the terrain-scaled minimum. The result is then scaled by a factor
 * from the swipe speed and stored as recover time, and any movement is cancelled.
 */
using Entitas;
using UnityEngine;

public class PlayerMovementStateSystem : IExecuteSystem {
    private GameplayConfig _config;
    private GameContext _gameContext;
    
    private IGroup<InputEntity> _strokeInputGroup;
    private IGroup<GameStateEntity> _courtTerrainGroup;

    public PlayerMovementStateSystem(GameplayConfig config, GameContext gameContext, InputContext inputContext, GameStateContext gameStateContext) {
        _config = config;
        _gameContext = gameContext;
        _strokeInputGroup = inputContext.GetGroup(InputMatcher.StrokeInput);
        _courtTerrainGroup = gameStateContext.GetGroup(GameStateMatcher.CourtTerrain);
    }

    public void Execute() {
        foreach (var input in _strokeInputGroup) {
            foreach (var courtTerrainEntity in _courtTerrainGroup) {
                // The stroke owner's player is looked up once per terrain entity. With more than
                // one terrain entity, later passes find the surplus already removed and use the
                // minimum.
                var playerEntity = _gameContext.GetEntitiesWithPlayer(input.strokeInput.OwnerId).SingleEntity();
                
                float recoverTime;
                if (playerEntity.hasTimeSurplus) {
                    recoverTime = CalculateRecoverTime(playerEntity.timeSurplus, playerEntity.gameplayAttributes, courtTerrainEntity.courtTerrain.RecoverTimeMultiplier);
                    // Removing the surplus makes it count for one stroke only.
                    playerEntity.RemoveTimeSurplus();
                } else {
                    recoverTime = playerEntity.gameplayAttributes.CharacterAttributes.RecoverTimeAttributes.MinRecoverTime;
                    recoverTime *= courtTerrainEntity.courtTerrain.RecoverTimeMultiplier;
                }

                var recoverTimeMultiplierForSwipeSpeed = _config.Parameters.RecoverTimeMultiplierWithNormalizedInputSpeed(input.strokeInput.SwipeNormalizedSpeed);
                var adjustedRecoverTimeBasedOnInputSpeed = recoverTime * recoverTimeMultiplierForSwipeSpeed;
                Logger.Log($"Adjusted recover time: {adjustedRecoverTimeBasedOnInputSpeed}. Original recover time: {recoverTime}. Multiplier: {recoverTimeMultiplierForSwipeSpeed}. SwipeSpeedNormalized: {input.strokeInput.SwipeNormalizedSpeed}");
                
                playerEntity.ReplaceRecoverTime(adjustedRecoverTimeBasedOnInputSpeed, adjustedRecoverTimeBasedOnInputSpeed);
                if (playerEntity.hasMovement) {
                    playerEntity.RemoveMovement();
                }
            }
        }
    }

    public float CalculateRecoverTime(TimeSurplusComponent receiveTimeSurplus, GameplayAttributesComponent attributes, float recoverTimeMultiplier) {
        // The surplus becomes a fraction of the threshold, so 0.3 over 0.6 gives 0.5; the
        // threshold must be nonzero.
        var timeSurplusNormalized = receiveTimeSurplus.TimeSurplus / attributes.CharacterAttributes.RecoverTimeAttributes.ReceiveTimeSurplusThreshold;
        var normalizedRecoverTime = _config.Parameters.NormalizedRecoverTime(timeSurplusNormalized);
        
        var minRecoverTimeMultiplied = recoverTimeMultiplier * attributes.CharacterAttributes.RecoverTimeAttributes.MinRecoverTime;
        var maxRecoverTimeMultiplied = recoverTimeMultiplier * attributes.CharacterAttributes.RecoverTimeAttributes.MaxRecoverTime;
        // Mathf.Lerp clamps its factor to 0..1. With min 0.4, max 1.2, multiplier 1 and a curve
        // value of 0.25, the result is 0.6.
        var recoverTime = Mathf.Lerp(minRecoverTimeMultiplied, maxRecoverTimeMultiplied, normalizedRecoverTime);
        
        return recoverTime;
    }
}
