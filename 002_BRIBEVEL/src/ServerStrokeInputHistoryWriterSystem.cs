/*
 * Records each newly added stroke input in the history context, with the current global clock
 * tick. The collector gathers entities on which StrokeInput was added, Filter rechecks the
 * component, and Execute copies every stroke field into a new history entity.
 */
using System.Collections.Generic;
using Entitas;

/// <summary>
/// Register the given history for this input.
/// </summary>
public class ServerStrokeInputHistoryWriterSystem : ReactiveSystem<InputEntity>
{
    private readonly HistoryContext _historyContext;
    private readonly IGroup<GameEntity> _globalClockGroup;

    #region Lifecycle

    public ServerStrokeInputHistoryWriterSystem(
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
        return context.CreateCollector(InputMatcher.StrokeInput.Added());
    }

    protected override bool Filter(InputEntity entity)
    {
        return entity.hasStrokeInput;
    }

    /// <summary>
    /// All inputs collected since the last run are written in one call, and each shares the same
    /// server tick.
    /// </summary>
    protected override void Execute(List<InputEntity> entities)
    {
        // The loop runs once per global clock entity; with exactly one clock, each stroke gets
        // exactly one history entity.
        foreach (var globalClockEntity in _globalClockGroup)
        {
            foreach (var inputEntity in entities)
            {
                var strokeInput = inputEntity.strokeInput;

                var historyEntity = _historyContext.CreateEntity();
                // The initial velocity, target position and the three swipe values are copied
                // unchanged, so a stroke's history entry holds its full parameters.
                historyEntity.AddStrokeInput(strokeInput.SimulationTick, strokeInput.OwnerId,
                    strokeInput.InitialVelocity, strokeInput.TargetPosition,
                    strokeInput.SwipeNormalizedSpeed, strokeInput.SwipeDirection, strokeInput.SwipeLength);
                historyEntity.AddClock(globalClockEntity.clock.Tick);
            }
        }
    }

    #endregion
}
