/*
 * When remote state for a player comes in, stroke inputs recorded in history for that player at or
 * before its simulation tick are destroyed; newer ones survive.
 */
using System.Collections.Generic;
using Entitas;

public class ClientStrokeInputHistoryCleanupSystem : ReactiveSystem<RemoteStateEntity>
{
    private readonly HistoryContext _historyContext;

    public ClientStrokeInputHistoryCleanupSystem(HistoryContext historyContext, IContext<RemoteStateEntity> remoteContext) : base(remoteContext)
    {
        _historyContext = historyContext;
    }

    protected override ICollector<RemoteStateEntity> GetTrigger(IContext<RemoteStateEntity> context)
    {
        return context.CreateCollector(RemoteStateMatcher.AllOf(RemoteStateMatcher.PlayerRemoteState).Added());
    }

    protected override bool Filter(RemoteStateEntity entity)
    {
        // The filter drops entities that lost PlayerRemoteState between collection and execution.
        return entity.hasPlayerRemoteState;
    }

    protected override void Execute(List<RemoteStateEntity> entities)
    {
        foreach (var entity in entities)
        {
            var remote = entity.playerRemoteState;

            var inputs = new List<HistoryEntity>(_historyContext.GetEntitiesWithStrokeInput((int)remote.Id));
            foreach (var input in inputs)
            {
                // Remote tick 300 removes strokes at 299 and 300 but keeps the one at 301.
                if (input.strokeInput.SimulationTick <= remote.SimulationTick)
                {
                    input.Destroy();
                }
            }
        }
    }
}
