/*
 * Keeps the client's move-input history in step with remote state. When a player's remote state is
 * collected, that player's move inputs with a simulation tick not after the remote tick are
 * destroyed. Later ones stay in history, where FastForwardInputCreatorSystem can still read them.
 */
using System.Collections.Generic;
using Entitas;

public class ClientMoveInputHistoryCleanupSystem : ReactiveSystem<RemoteStateEntity>
{
    private readonly HistoryContext _historyContext;

    public ClientMoveInputHistoryCleanupSystem(HistoryContext historyContext, IContext<RemoteStateEntity> remoteContext) : base(remoteContext)
    {
        _historyContext = historyContext;
    }

    protected override ICollector<RemoteStateEntity> GetTrigger(IContext<RemoteStateEntity> context)
    {
        // Collects entities as PlayerRemoteState is put on them; the id it carries selects which
        // player's inputs are pruned.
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

            var moveInputs = new List<HistoryEntity>(_historyContext.GetEntitiesWithMoveInput((int)remote.Id));
            foreach (var moveInput in moveInputs)
            {
                // Inclusive: remote tick 64 destroys entries at 63 and 64 but keeps 65.
                if (moveInput.moveInput.SimulationTick <= remote.SimulationTick)
                {
                    moveInput.Destroy();
                }
            }
        }
    }
}
