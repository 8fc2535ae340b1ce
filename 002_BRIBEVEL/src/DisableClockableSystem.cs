/*
 * Pauses every clock in the game and game state contexts by clearing Clockable on all entities
 * with Clock, so ClockSystem stops advancing them until EnableClockableSystem sets the flag again;
 * the groups ignore the current flag value.
 */
using UnityEngine;
using Entitas;

public class DisableClockableSystem : IExecuteSystem
{
    private readonly IGroup<GameEntity> _clockableGroup;
    private readonly IGroup<GameStateEntity> _clockableGameStateGroup;

    public DisableClockableSystem(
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
            clockableEntity.isClockable = false;

        foreach (var clockableEntity in _clockableGameStateGroup)
            clockableEntity.isClockable = false;
    }
}
