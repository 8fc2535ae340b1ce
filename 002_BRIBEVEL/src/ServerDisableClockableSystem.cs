/*
 * Pauses the global clock by clearing Clockable on game entities that have both Clock and
 * GlobalClock, and on every game state entity with Clock. Other game entity clocks keep running
 * under ClockSystem, unlike with DisableClockableSystem.
 */
using UnityEngine;
using Entitas;

public class ServerDisableClockableSystem : IExecuteSystem
{
    private readonly IGroup<GameEntity> _clockableGroup;
    private readonly IGroup<GameStateEntity> _clockableGameStateGroup;

    public ServerDisableClockableSystem(
        GameContext gameContext,
        GameStateContext gameStateContext)
    {
        _clockableGroup = gameContext.GetGroup(GameMatcher.AllOf(
            GameMatcher.Clock, GameMatcher.GlobalClock));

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
