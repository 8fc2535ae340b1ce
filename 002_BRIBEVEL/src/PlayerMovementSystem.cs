/*
 * Moves each clockable player that has a Movement and is not recovering in a straight line. The
 * position is the start point plus direction × speed × ParametricTime: at speed 4 along x and t =
 * 0.5 the player is 2 m along. Once ParametricTime passes the time needed to reach the target, the
 * overshoot is subtracted and Movement is removed.
 */
using Entitas;

public class PlayerMovementSystem : IExecuteSystem
{
    readonly IGroup<GameEntity> _cleanGroup;

    public PlayerMovementSystem(GameContext context)
    {
        _cleanGroup = context.GetGroup(
            GameMatcher.AllOf(GameMatcher.Position, GameMatcher.Movement, GameMatcher.Clockable)
                .NoneOf(GameMatcher.RecoverTime));
    }

    public void Execute()
    {
        foreach (var entity in _cleanGroup.GetEntities())
        {
            var movement = entity.movement;
            // A zero-length move normalizes to a zero vector, so the player stays at the start
            // point.
            var step = (movement.TargetPosition - movement.ParametricInitialPosition).normalized * movement.Speed;

            entity.position.Position = movement.ParametricInitialPosition + step * movement.ParametricTime;

            // For example, with a time to target of 1.0 and a ParametricTime of 1.02, the 0.02 s
            // surplus at speed 4 pulls the player back 0.08 m.
            if (movement.TimeToReachParametricTarget() < movement.ParametricTime)
            {
                var timeSurplus = GetTimeSurplus(movement, movement.TimeToReachParametricTarget());
                entity.position.Position -= step * timeSurplus;
                entity.RemoveMovement();
            }
        }
    }

    /// <summary>
    /// This is how far ParametricTime has run past the time window.
    /// </summary>
    private float GetTimeSurplus(MovementComponent movement, float timeWindow)
    {
        return movement.ParametricTime - timeWindow;
    }
}
