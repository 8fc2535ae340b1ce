/*
 * Clears this tick's target events at the end of the practice feature. Hit events are removed as
 * components, leaving their entities alive, while miss event entities are destroyed outright.
 * Snapshots from GetEntities() keep the loops steady while members leave the groups.
 */
using Entitas;

public class TargetEventCleanupSystem : IExecuteSystem
{
    private IGroup<GameEntity> _targetHitEventGroup;
    private IGroup<GameEntity> _targetMissEventGroup;

    public TargetEventCleanupSystem(GameContext gameContext)
    {
        _targetHitEventGroup = gameContext.GetGroup(GameMatcher.TargetHitEvent);
        _targetMissEventGroup = gameContext.GetGroup(GameMatcher.TargetMissEvent);
    }

    public void Execute()
    {
        foreach (var entity in _targetHitEventGroup.GetEntities())
        {
            entity.RemoveTargetHitEvent();
        }

        foreach (var entity in _targetMissEventGroup.GetEntities())
        {
            entity.Destroy();
        }
    }
}
