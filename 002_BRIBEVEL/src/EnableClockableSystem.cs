/*
 * Resumes every clock in the game and game state contexts by setting Clockable on all entities
 * with Clock, so ClockSystem advances them again on its next execution; entities that are already
 * clockable are simply set again.
 */
using UnityEngine;
using Entitas;

public class EnableClockableSystem : IExecuteSystem
{
    private readonly IGroup<GameEntity> _clockableGroup;
    private readonly IGroup<GameStateEntity> _clockableGameStateGroup;

    public EnableClockableSystem(
        GameContext gameContext,
        GameStateContext gameStateContext)
    {
        _clockableGroup = gameContext.GetGroup(GameMatcher.AllOf(
            GameMatcher.Clock));

        _clockableGameStateGroup = gameStateContext.GetGroup(GameStateMatcher.AllOf(
            GameStateMatcher.Clock));
    }

    public void Execute()
    {

        foreach (var clockableEntity in _clockableGroup)
            clockableEntity.isClockable = true;

        foreach (var clockableEntity in _clockableGameStateGroup)
            clockableEntity.isClockable = true;
    }
}
