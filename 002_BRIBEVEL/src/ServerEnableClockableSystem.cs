/*
 * Resumes the global clock by setting Clockable on game entities that have both Clock and
 * GlobalClock, and on every game state entity with Clock. Other game entity clocks keep whatever
 * Clockable value they had, unlike with EnableClockableSystem.
 */
using UnityEngine;
using Entitas;

public class ServerEnableClockableSystem : IExecuteSystem
{
    private readonly IGroup<GameEntity> _clockableGroup;
    private readonly IGroup<GameStateEntity> _clockableGameStateGroup;

    public ServerEnableClockableSystem(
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
            clockableEntity.isClockable = true;

        foreach (var clockableEntity in _clockableGameStateGroup)
            clockableEntity.isClockable = true;
    }
}
