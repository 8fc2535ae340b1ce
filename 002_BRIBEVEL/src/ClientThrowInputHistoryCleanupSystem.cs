/*
 * Prunes throw inputs from client history against each incoming player remote state, removing
 * every entry for that player whose simulation tick does not exceed the remote one.
 */
using System.Collections.Generic;
using Entitas;

public class ClientThrowInputHistoryCleanupSystem : ReactiveSystem<RemoteStateEntity>
{
    private readonly HistoryContext _historyContext;

    public ClientThrowInputHistoryCleanupSystem(HistoryContext historyContext, IContext<RemoteStateEntity> remoteContext) : base(remoteContext)
    {
        _historyContext = historyContext;
    }

    protected override ICollector<RemoteStateEntity> GetTrigger(IContext<RemoteStateEntity> context)
    {
        return context.CreateCollector(RemoteStateMatcher.AllOf(RemoteStateMatcher.PlayerRemoteState).Added());
    }

    protected override bool Filter(RemoteStateEntity entity)
    {
        return entity.hasPlayerRemoteState;
    }

    protected override void Execute(List<RemoteStateEntity> entities)
    {
        foreach (var entity in entities)
        {
            var remote = entity.playerRemoteState;

            // Copied to a list because destroying entities would otherwise change the index set
            // mid-loop.
            var inputs = new List<HistoryEntity>(_historyContext.GetEntitiesWithThrowInput((int)remote.Id));
            foreach (var input in inputs)
            {
                // Inclusive comparison: with remote tick 7, entries at 6 and 7 are destroyed and
                // the one at 8 is kept.
                if (input.throwInput.SimulationTick <= remote.SimulationTick)
                {
                    input.Destroy();
                }
            }
        }
    }
}
