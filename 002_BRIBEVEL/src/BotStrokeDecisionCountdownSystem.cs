/*
 * Marks receiving or serving bots for a stroke decision when a strokable flight reaches the tick
 * of the ball's stroke contact. Any matching bot, ball and flight combination sets the flag on
 * that bot, and nothing here clears it.
 */
using UnityEngine;
using Entitas;

public class BotStrokeDecisionCountdownSystem : IExecuteSystem
{
    private readonly IGroup<GameEntity> _botGroup;
    private readonly IGroup<GameEntity> _ballGroup;
    private readonly IGroup<TimeoutEntity> _flightGroup;

    public BotStrokeDecisionCountdownSystem(GameContext gameContext, TimeoutContext timeoutContext)
    {
        _botGroup = gameContext.GetGroup(GameMatcher
            .AllOf(GameMatcher.Bot)
            .AnyOf(GameMatcher.Receiver, GameMatcher.Serving));

        _ballGroup = gameContext.GetGroup(GameMatcher
            .AllOf(GameMatcher.Ball, GameMatcher.StrokeContact));

        _flightGroup = timeoutContext.GetGroup(TimeoutMatcher
            .AllOf(TimeoutMatcher.FlightTimeout, TimeoutMatcher.FixedTimer, TimeoutMatcher.Strokable));
    }

    public void Execute()
    {
        foreach (var botEntity in _botGroup)
            foreach (var ballEntity in _ballGroup)
                foreach (var flightEntity in _flightGroup)
                    if (flightEntity.flightTimeout.TicksDuration - flightEntity.fixedTimer.Ticks
                        == ballEntity.strokeContact.TicksFromInitialPosition)
                        botEntity.isBotStrokeDecision = true;
    }
}
