/*
 * Begins aiming while any touch-began input or swipe entity exists. Each local player that is
 * server or receiver and has no Aim gets an Aim with every field zeroed, which the swipe aim
 * systems then fill in.
 */
using Entitas;
using UnityEngine;

public class StartAimSystem : IExecuteSystem
{
    readonly IGroup<GameEntity> _notAimingGroup;
    readonly IGroup<GameEntity> _swipeGroup;
    readonly IGroup<InputEntity> _touchGroup;

    public StartAimSystem(GameContext gameContext, InputContext inputContext)
    {
        _notAimingGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.LocalPlayer).AnyOf(GameMatcher.Server, GameMatcher.Receiver).NoneOf(GameMatcher.Aim));
        _swipeGroup = gameContext.GetGroup(GameMatcher.Swipe);
        _touchGroup = inputContext.GetGroup(InputMatcher.TouchBegan);
    }

    public void Execute()
    {
        // GetEntities snapshots the group because adding Aim removes the entity from it.
        foreach (GameEntity gameEntity in _notAimingGroup.GetEntities())
        {
            if (_touchGroup.count > 0 || _swipeGroup.count > 0)
            {
                gameEntity.AddAim(Vector3.zero, 0f, 0f, Vector3.zero, 0f, Vector3.zero, Vector3.zero);
            }                
        }
    }
}
