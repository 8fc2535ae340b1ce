/*
 * Stores each newly added time to opponent strike input in the history context, with its Value and
 * the current global clock tick. The collector gathers entities on which TimeToOpponentStrikeInput
 * was added, Filter rechecks the component, and Execute writes one history entity per input and
 * global clock.
 */
using System.Collections.Generic;
using Entitas;

/// <summary>
/// Register the given history for this input.
/// </summary>
public class ServerTimeToOpponentStrikeInputHistoryWriterSystem : ReactiveSystem<InputEntity>
{
    private readonly HistoryContext _historyContext;
    private readonly IGroup<GameEntity> _globalClockGroup;

    #region Lifecycle

    public ServerTimeToOpponentStrikeInputHistoryWriterSystem(
        HistoryContext historyContext, InputContext inputContext,
        GameContext gameContext) : base(inputContext)
    {
        _historyContext = historyContext;
        _globalClockGroup = gameContext.GetGroup(GameMatcher.AllOf(
            GameMatcher.Clock, GameMatcher.GlobalClock));
    }

    #endregion
    #region ReactiveSystem

    protected override ICollector<InputEntity> GetTrigger(IContext<InputEntity> context)
    {
        return context.CreateCollector(InputMatcher.TimeToOpponentStrikeInput.Added());
    }

    protected override bool Filter(InputEntity entity)
    {
        return entity.hasTimeToOpponentStrikeInput;
    }

    /// <summary>
    /// Inputs collected since the last run are handled together, so they all receive the same
    /// server tick.
    /// </summary>
    protected override void Execute(List<InputEntity> entities)
    {
        // The loop runs once per global clock entity; a single clock gives one history entry per
        // input, and no clock gives none.
        foreach (var globalClockEntity in _globalClockGroup)
        {
            foreach (var inputEntity in entities)
            {
                var timeToOpponentStrike = inputEntity.timeToOpponentStrikeInput;

                var historyEntity = _historyContext.CreateEntity();
                historyEntity.AddTimeToOpponentStrikeInput(timeToOpponentStrike.SimulationTick,
                    timeToOpponentStrike.OwnerId, timeToOpponentStrike.Value);
                // Example: a value sent at simulation tick 70 and handled at server tick 74 is
                // stored with SimulationTick 70 and Clock 74.
                historyEntity.AddClock(globalClockEntity.clock.Tick);
            }
        }
    }

    #endregion
}
