/*
 * Destroys every practice stroke entity flagged Expired. GetEntities() takes a snapshot, so
 * destroying members during the loop doesn't disturb the iteration.
 */
using Entitas;
using UnityEngine;

public class PracticeStrokeCleanupSystem : IExecuteSystem
{
    private IGroup<GameEntity> _practiceStrokeGroup;

    public PracticeStrokeCleanupSystem(GameContext gameContext)
    {
        _practiceStrokeGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.PracticeStroke, GameMatcher.Expired));
    }

    public void Execute()
    {
        foreach (var entity in _practiceStrokeGroup.GetEntities())
        {
            entity.Destroy();
        }
    }
}
