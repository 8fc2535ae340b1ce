/*
 * Strips the Aim component, and the AimTargetMetadata flag along with it, from every aiming game
 * entity whenever a touch-ended input or a stroke-input-timeout entity exists. StartAimSystem adds
 * Aim back on the next touch or swipe.
 */
using Entitas;
using UnityEngine;

public class AimCleanupSystem : IExecuteSystem
{
    readonly IGroup<GameEntity> _aimingGroup;
    readonly IGroup<GameEntity> _strokeTimeout;
    readonly IGroup<InputEntity> _inputEndedGroup;

    public AimCleanupSystem(GameContext gameContext, InputContext inputContext)
    {
        _aimingGroup = gameContext.GetGroup(GameMatcher.Aim);
        _inputEndedGroup = inputContext.GetGroup(InputMatcher.TouchEnded);
        _strokeTimeout = gameContext.GetGroup(GameMatcher.StrokeInputTimeout);
    }

    public void Execute()
    {
        foreach(var inputEntity in _inputEndedGroup)
        {
            RemoveAims();
        }
        foreach(var timeoutEntity in _strokeTimeout) {
            RemoveAims();
        }
    }

    void RemoveAims()
    {
        // GetEntities takes a snapshot, so removing Aim mid-loop is allowed even though it drops
        // the entity from this group. Calling this again in the same frame finds the group empty.
        foreach (var entity in _aimingGroup.GetEntities())
        {
            entity.RemoveAim();
            if (entity.isAimTargetMetadata) entity.isAimTargetMetadata = false;
        }
    }
}
