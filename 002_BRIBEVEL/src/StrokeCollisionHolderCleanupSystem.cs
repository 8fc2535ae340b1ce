/*
 * Removes the StrokeCollisionHolder component from every entity that has it, on each execution.
 * GetEntities takes a snapshot because each removal drops the entity from the group being
 * iterated.
 */
using Entitas;

public class StrokeCollisionHolderCleanupSystem : IExecuteSystem
{
    private Entitas.IGroup<GameEntity> _strokeCollisionHolderGroup;

    public StrokeCollisionHolderCleanupSystem(GameContext gameContext)
    {
        _strokeCollisionHolderGroup = gameContext.GetGroup(GameMatcher.StrokeCollisionHolder);
    }

    public void Execute()
    {
        foreach(var strokeHolder in _strokeCollisionHolderGroup.GetEntities())
        {
            strokeHolder.RemoveStrokeCollisionHolder();
        }
    }
}
