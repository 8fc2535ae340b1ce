/*
 * Ends a player's response time before a ball reception and sends the player toward the reception
 * point. The countdown drops by the scaled fixed step each tick, and it expires on the tick after
 * it reaches zero. Unless a recover time is active, overshoot time is used to step back along the
 * old movement and then forward toward the reception point. A speed is then worked out from the
 * ball's stroke contact and stored as stamina speed. Movement is restarted toward the reception
 * point, and the ResponseTime and BallReception components are removed.
 */
using Entitas;
using UnityEngine;

public class PlayerResponseSystem : IExecuteSystem {
    private readonly GameContext _gameContext;
    private readonly IGroup<GameEntity> _cleanGroup;
    private readonly IGroup<GameEntity> _ballGroup;

    public PlayerResponseSystem(GameContext context) {
        _gameContext = context;
        _cleanGroup = context.GetGroup(GameMatcher.AllOf(GameMatcher.Position, GameMatcher.Speed,
            GameMatcher.ResponseTime, GameMatcher.BallReception, GameMatcher.Clockable, GameMatcher.StaminaSpeed));
        
        _ballGroup = context.GetGroup(GameMatcher.AllOf(GameMatcher.StrokeContact, GameMatcher.Ball));
    }

    public void Execute() {
        foreach (var playerEntity in _cleanGroup.GetEntities()) {
            var secondsLeft = playerEntity.responseTime.TimeLeft;
            // Tested before the decrement, so expiry is seen one tick after the value crosses
            // zero.
            var shouldUndoResponse = secondsLeft <= 0f;
            playerEntity.responseTime.TimeLeft -= _gameContext.timeScale.scaledFixedDeltaTime;
            if (!shouldUndoResponse) continue;
            var timeSurplus = 0f;
            if (!playerEntity.hasRecoverTime) {
                timeSurplus = GetTimeSurplus(secondsLeft);
                if (playerEntity.hasMovement) {
                    var action = (playerEntity.movement.TargetPosition - playerEntity.movement.ParametricInitialPosition)
                        .normalized * playerEntity.movement.Speed;
                    // Steps the position back along the previous movement direction for the
                    // surplus time.
                    playerEntity.position.Position -= action * timeSurplus;
                }

                var correctPosition = (playerEntity.ballReception.Position - playerEntity.position.Position).normalized * playerEntity.speed.Value;
                // Then advances toward the reception point at full speed for the same surplus
                // time.
                playerEntity.position.Position = playerEntity.position.Position + timeSurplus * correctPosition;
            }
            
            var speed = playerEntity.speed.Value;
            // With no stroke-contact ball, speed stays at full speed. With several, the value from
            // the last one visited is kept.
            foreach (var ballEntity in _ballGroup) {
                var distance = (playerEntity.ballReception.Position - playerEntity.position.Position).magnitude;
                var timeToStrokeContact = ballEntity.strokeContact.TicksFromInitialPosition * _gameContext.timeScale.scaledFixedDeltaTime;
                // Speed needed to arrive exactly at contact, e.g. 3 m over 1.0 s minus a 0.25 s
                // response gives 4 m/s. If only the response time or less remains, the divisor is
                // zero or negative, so full speed is used instead.
                var timeToArrive = timeToStrokeContact - playerEntity.responseTime.InitialDuration;
                speed = timeToArrive > 0f ? distance/timeToArrive : playerEntity.speed.Value;
            }

            // Caps the needed speed at full speed, e.g. 4 m/s needed with a 3 m/s maximum gives 3.
            speed = Mathf.Min(playerEntity.speed.Value, speed);
         
            // Only stamina speed gets the computed value. The movement below uses the full speed.
            playerEntity.staminaSpeed.Value = speed;
            
            playerEntity.ReplaceMovement(
                playerEntity.position.Position,
                timeSurplus,
                playerEntity.ballReception.Position, 
                playerEntity.speed.Value
            );

            // Removing these takes the entity out of this system's group, so each reception is
            // handled once.
            playerEntity.RemoveResponseTime();
            playerEntity.RemoveBallReception();
        }
    }

    private float GetTimeSurplus(float timeWindow) {
        return timeWindow * -1;
    }
}
