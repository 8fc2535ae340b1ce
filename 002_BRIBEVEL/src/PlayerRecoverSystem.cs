/*
 * Counts down each entity's recover time by the scaled fixed step. When the time has run out, it
 * removes the countdown and either resumes the current movement or flags the player for an
 * automatic walk. Time that overshoots past zero is carried into the resumed movement, so no part
 * of the step is lost.
 */
using Entitas;
using UnityEngine;

public class PlayerRecoverSystem : IExecuteSystem {
    private readonly GameContext _gameContext;
    private readonly IGroup<GameEntity> _cleanGroup;

    public PlayerRecoverSystem(GameContext context) {
        _gameContext = context;
        _cleanGroup = context.GetGroup(GameMatcher.AllOf(GameMatcher.Position, GameMatcher.Speed,
            GameMatcher.GameplayAttributes, GameMatcher.RecoverTime, GameMatcher.Clockable));
    }

    public void Execute() {
        foreach (var playerEntity in _cleanGroup.GetEntities()) {
            var secondsLeft = playerEntity.recoverTime.TimeLeft;
            // The check uses the value from before this tick's decrement, so removal happens on
            // the tick after the countdown reaches or passes zero.
            var shouldUndoRecover = secondsLeft <= 0f;
            playerEntity.recoverTime.TimeLeft -= _gameContext.timeScale.scaledFixedDeltaTime;
            if (!shouldUndoRecover) continue;
            playerEntity.RemoveRecoverTime();
            if (!playerEntity.hasResponseTime && playerEntity.hasMovement) {
                // The overshoot becomes positive surplus time, e.g. TimeLeft -0.005 gives 0.005 s.
                var timeSurplus = GetTimeSurplus(secondsLeft);
                var currentContinuation = (playerEntity.movement.TargetPosition - playerEntity.position.Position).normalized * playerEntity.movement.Speed;
                playerEntity.ReplaceMovement(
                    playerEntity.position.Position,
                    timeSurplus,
                    playerEntity.movement.TargetPosition,
                    playerEntity.movement.Speed
                );
                // Moves the position forward by velocity times surplus along the current
                // direction, e.g. 4 m/s for 0.005 s advances 0.02 m.
                playerEntity.position.Position += currentContinuation * timeSurplus;
            } else {
                // With a response time still pending or no movement to resume, the automatic walk
                // flag is set instead.
                playerEntity.isPendingAutomaticWalk = true;
            }
        }
    }

    private float GetTimeSurplus(float timeWindow) {
        return timeWindow * -1;
    }
}
