/*
 * Counts down each LetReception timer by the scaled fixed delta and acts once it reaches zero or
 * below. A player without ResponseTime is given a new Movement toward the let position, with the
 * time that overshot zero applied to where it starts. A player with ResponseTime only has its
 * ball-reception target moved to the let position. In both cases LetReception is then removed.
 */
using Entitas;
using UnityEngine;

public class PlayerLetResponseSystem : IExecuteSystem
{
    private readonly GameContext _gameContext;
    readonly IGroup<GameEntity> _noResponseGroup;
    readonly IGroup<GameEntity> _responseGroup;

    public PlayerLetResponseSystem(GameContext context)
    {
        _gameContext = context;
        _noResponseGroup = context.GetGroup(GameMatcher
            .AllOf(GameMatcher.Clockable, GameMatcher.LetReception, GameMatcher.Position).NoneOf(GameMatcher.ResponseTime));
        _responseGroup = context.GetGroup(GameMatcher
            .AllOf(GameMatcher.Clockable, GameMatcher.LetReception, GameMatcher.ResponseTime));
    }

    public void Execute()
    {
        foreach (var entity in _noResponseGroup.GetEntities())
        {
            // The timer field is decreased in place; the component is not replaced.
            entity.letReception.TimeLeft -= _gameContext.timeScale.scaledFixedDeltaTime;
            if(entity.letReception.TimeLeft > 0)
                continue;
            var letReceptionComponent = entity.letReception;
            var positionComponent = entity.position;

            // The overshoot is the negated time left: a TimeLeft of -0.015 means 0.015 s of
            // surplus.
            var timeSurplus = GetTimeSurplus(letReceptionComponent.TimeLeft);
            var speed = entity.speed.Value;
            var currentPosition = positionComponent.Position;
            if (entity.hasMovement)
            {
                var movement = entity.movement;
                speed = movement.Speed;
                // This backs the position up along the current move by the distance covered during
                // the surplus, undoing the part of the move that happened after the let time.
                currentPosition -= timeSurplus * (movement.TargetPosition - movement.ParametricInitialPosition).normalized * movement.Speed;
            }
            // It then advances the same surplus time from that point toward the let position, at
            // the chosen speed.
            currentPosition += GetPositionSurplus(letReceptionComponent.Position, currentPosition, speed, timeSurplus);
            entity.ReplaceMovement(currentPosition, timeSurplus, letReceptionComponent.Position, speed);
            entity.RemoveLetReception();
        }

        foreach (var entity in _responseGroup.GetEntities())
        {
            entity.letReception.TimeLeft -= _gameContext.timeScale.scaledFixedDeltaTime;
            if (entity.letReception.TimeLeft > 0)
                continue;
            // Players who already have a response time keep their movement; only where they aim to
            // receive the ball changes.
            entity.ballReception.Position = entity.letReception.Position;
            entity.RemoveLetReception();
        }
    }
    
    /// <summary>
    /// Turns a negative time left into a positive surplus.
    /// </summary>
    private float GetTimeSurplus(float timeWindow)
    {
        return timeWindow * -1;
    }

    /// <summary>
    /// The distance covered in timeSurplus seconds at the given speed, along the direction toward
    /// the target.
    /// </summary>
    private Vector3 GetPositionSurplus(Vector3 targetPosition, Vector3 initialPosition, float speed, float timeSurplus)
    {
        return (targetPosition - initialPosition).normalized * speed * timeSurplus;
    }
}
