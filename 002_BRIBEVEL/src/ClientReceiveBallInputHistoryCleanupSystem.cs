/*
 * Destroys stored receive-ball inputs that the latest player remote state already covers, that is,
 * those whose simulation tick is less than or equal to that player's remote tick.
 */
using System.Collections.Generic;
using Entitas;

public class ClientReceiveBallInputHistoryCleanupSystem : ReactiveSystem<RemoteStateEntity>
{
    private readonly HistoryContext _historyContext;

    public ClientReceiveBallInputHistoryCleanupSystem(HistoryContext historyContext, IContext<RemoteStateEntity> remoteContext) : base(remoteContext)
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

            // A copy of the player's receive-ball entries is taken so that Destroy inside the loop
            // does not alter the enumerated set; Destroy removes the whole history entity, not
            // just this component.
            var inputs = new List<HistoryEntity>(_historyContext.GetEntitiesWithReceiveBallInput((int)remote.Id));
            foreach (var input in inputs)
            {
                if (input.receiveBallInput.SimulationTick <= remote.SimulationTick)
                {
                    input.Destroy();
                }
            }
        }
    }
}
