/*
 * Drops forfeit inputs the server has already covered: each time a player's remote state is
 * collected, history entities with a forfeit input for that player up to and including its
 * simulation tick are destroyed.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

public class ClientForfeitInputHistoryCleanupSystem : ReactiveSystem<RemoteStateEntity>
{
    private readonly HistoryContext _historyContext;

    public ClientForfeitInputHistoryCleanupSystem(HistoryContext historyContext, IContext<RemoteStateEntity> remoteContext) : base(remoteContext)
    {
        _historyContext = historyContext;
    }

    protected override ICollector<RemoteStateEntity> GetTrigger(IContext<RemoteStateEntity> context)
    {
        return context.CreateCollector(RemoteStateMatcher.AllOf(RemoteStateMatcher.PlayerRemoteState).Added());
    }

    protected override bool Filter(RemoteStateEntity entity)
    {
        // Re-checks the component, since a collected entity may have lost it before Execute runs.
        return entity.hasPlayerRemoteState;
    }

    protected override void Execute(List<RemoteStateEntity> entities)
    {
        foreach (var entity in entities)
        {
            var remote = entity.playerRemoteState;

            var forfeitInputs = new List<HistoryEntity>(_historyContext.GetEntitiesWithForfeitInput((int)remote.Id));
            foreach (var forfeitInput in forfeitInputs)
            {
                // Example: remote tick 50 removes inputs at 49 and 50 and keeps the one at 51.
                if (forfeitInput.forfeitInput.SimulationTick <= remote.SimulationTick)
                {
                    forfeitInput.Destroy();
                }
            }
        }
    }
}
