/*
 * Advances by one tick per execution every game and game state entity that has both Clock and
 * Clockable. Clearing Clockable pauses a clock in place, which is how the enable and disable
 * systems stop and restart time.
 */
using UnityEngine;
using Entitas;

public class ClockSystem : IExecuteSystem
{
    private readonly IGroup<GameEntity> _clockableGroup;
    private readonly IGroup<GameStateEntity> _clockableGameStateGroup;

    public ClockSystem(
        GameContext gameContext,
        GameStateContext gameStateContext)
    {
        _clockableGroup = gameContext.GetGroup(GameMatcher.AllOf(
            GameMatcher.Clock,
            GameMatcher.Clockable));

        _clockableGameStateGroup = gameStateContext.GetGroup(GameStateMatcher.AllOf(
            GameStateMatcher.Clock,
            GameStateMatcher.Clockable));
    }

    public void Execute()
    {

        foreach (var clockableEntity in _clockableGroup)
            clockableEntity.clock.Tick++;

        foreach (var clockableEntity in _clockableGameStateGroup)
            clockableEntity.clock.Tick++;
    }
}
