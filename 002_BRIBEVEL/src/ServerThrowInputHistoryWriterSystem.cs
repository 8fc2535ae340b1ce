/*
 * Copies each newly added throw input into the history context as its simulation tick and owner,
 * stamped with the current global clock tick. The collector gathers entities on which ThrowInput
 * was added, Filter skips any that lost it, and Execute makes one history entity per input and
 * clock.
 */
using System.Collections.Generic;
using Entitas;

/// <summary>
/// Register the given history for this input.
/// </summary>
public class ServerThrowInputHistoryWriterSystem : ReactiveSystem<InputEntity>
{
    private readonly HistoryContext _historyContext;
    private readonly IGroup<GameEntity> _globalClockGroup;

    #region Lifecycle

    public ServerThrowInputHistoryWriterSystem(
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
        return context.CreateCollector(InputMatcher.ThrowInput.Added());
    }

    protected override bool Filter(InputEntity entity)
    {
        return entity.hasThrowInput;
    }

    /// <summary>
    /// Throws collected since the last run are all written here with the same server tick.
    /// </summary>
    protected override void Execute(List<InputEntity> entities)
    {
        // With no global clock entity nothing is recorded; with one, each throw gets a single
        // entry.
        foreach (var globalClockEntity in _globalClockGroup)
        {
            foreach (var inputEntity in entities)
            {
                var throwInput = inputEntity.throwInput;

                var historyEntity = _historyContext.CreateEntity();
                historyEntity.AddThrowInput(throwInput.SimulationTick, throwInput.OwnerId);
                // Example: a throw for simulation tick 15 processed at server tick 18 is kept as
                // tick 15, owner, Clock 18.
                historyEntity.AddClock(globalClockEntity.clock.Tick);
            }
        }
    }

    #endregion
}
