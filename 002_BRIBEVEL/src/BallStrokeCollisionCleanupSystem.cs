/*
 * Removes the StrokeCollision component from every entity that has it, so a stroke collision lasts
 * only until this system runs.
 */
using Entitas;

public class BallStrokeCollisionCleanupSystem : IExecuteSystem
{
    readonly IGroup<GameEntity> _collisionGroup;

    public BallStrokeCollisionCleanupSystem(GameContext gameContext)
    {
        _collisionGroup = gameContext.GetGroup(GameMatcher.StrokeCollision);
    }

    public void Execute()
    {
        // GetEntities() takes an array snapshot first, because each removal drops the entity out
        // of the group being walked.
        foreach (var entity in _collisionGroup.GetEntities())
        {
            entity.RemoveStrokeCollision();
        }
    }
}
