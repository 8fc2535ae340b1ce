/*
 * Copies each newly added forfeit input into the history context together with the global clock
 * tick, and logs one line per record. It reacts only when ForfeitInput is added, so replacing an
 * existing component does not record it again.
 */
using System.Collections.Generic;
using Entitas;

public class ServerForfeitInputHistoryWriterSystem : ReactiveSystem<InputEntity>
{
    private readonly HistoryContext _historyContext;
    
    private readonly IGroup<GameEntity> _globalClockGroup;
    
    public ServerForfeitInputHistoryWriterSystem(HistoryContext historyContext, 
        InputContext inputContext, 
        GameContext gameContext)
        : base(inputContext)
    {
        _historyContext = historyContext;
        _globalClockGroup = gameContext.GetGroup(GameMatcher.AllOf(
            GameMatcher.Clock,
            GameMatcher.GlobalClock));
    }

    protected override ICollector<InputEntity> GetTrigger(IContext<InputEntity> context)
    {
        return context.CreateCollector(InputMatcher.ForfeitInput.Added());
    }
    
    protected override bool Filter(InputEntity entity)
    {
        // The component may be removed between collection and Execute, so the filter checks for it
        // again.
        return entity.hasForfeitInput;
    }

    protected override void Execute(List<InputEntity> entities)
    {
        // With no global clock entity nothing is written; each global clock entity would get its
        // own copy of every input.
        foreach (var clock in _globalClockGroup)
        {
            foreach (var inputEntity in entities)
            {
                var forfeitInput = inputEntity.forfeitInput;
                var historyEntity = _historyContext.CreateEntity();
                historyEntity.AddForfeitInput(
                    forfeitInput.SimulationTick,
                    forfeitInput.OwnerId);
                // The server tick is stored next to the client's SimulationTick, so the two can be
                // compared later.
                historyEntity.AddClock(clock.clock.Tick);
                Logger.Log("Add forfeit to server history");
            }
        }
    }
}
