/*
 * For each stroke input, looks up the owning player and creates a timeout entity. That entity
 * records the owner, the player's current tick and the stroke's contact duration, and carries a
 * fixed timer of that many ticks. It is set to be destroyed when the timer expires.
 */
using Entitas;
using UnityEngine;

public class ServerPlayerStrokeDelayCreateSystem : IExecuteSystem {
    private readonly GameContext _gameContext;
    private readonly TimeoutContext _timeoutContext;
    private readonly IGroup<InputEntity> _strokeGroup;

    public ServerPlayerStrokeDelayCreateSystem(GameContext gameContext, InputContext inputContext, TimeoutContext timeoutContext) {
        _gameContext = gameContext;
        _timeoutContext = timeoutContext;
        _strokeGroup = inputContext.GetGroup(InputMatcher.StrokeInput);
    }
    
    public void Execute() {
        foreach (var strokeInput in _strokeGroup) {
            // The player must already carry a Stroking component, because its stroke type is read
            // on the next line.
            var playerEntity = _gameContext.GetEntitiesWithPlayer(strokeInput.strokeInput.OwnerId).SingleEntity();
            // This is a duration in ticks, not an absolute tick. The absolute contact tick is the
            // start tick plus this value.
            var contactTick = StrokeDurationCalculator.GetStrokeContactTickDuration(playerEntity.stroking.StrokeType, _gameContext.timeScale.unscaledFixedDeltaTime); 
            var effectorEntity = _timeoutContext.CreateEntity();
            effectorEntity.AddStrokeDelay(
                strokeInput.strokeInput.OwnerId,
                playerEntity.clock.Tick,
                contactTick
            );
            effectorEntity.AddFixedTimer(contactTick);
            effectorEntity.isDestroyWhenExpired = true;
        }
    }
}
