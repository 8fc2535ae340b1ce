/*
 * Whenever a player's remote state arrives, destroys each history entity that holds an emoji input
 * for that player at or before the remote state's simulation tick.
 */
using System.Collections.Generic;
using Entitas;

public class ClientEmojiInputHistoryCleanupSystem : ReactiveSystem<RemoteStateEntity>
{
    private readonly HistoryContext _historyContext;

    public ClientEmojiInputHistoryCleanupSystem(HistoryContext historyContext, IContext<RemoteStateEntity> remoteContext) : base(remoteContext)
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

            // The index lookup is copied into a list first, so destroying entities cannot change
            // the collection being walked.
            var emojiInputs = new List<HistoryEntity>(_historyContext.GetEntitiesWithEmojiInput((int)remote.Id));
            foreach (var emojiInput in emojiInputs)
            {
                // Ticks equal to the remote tick are dropped too: with remote tick 120, inputs at
                // 118 and 120 go and the one at 121 stays.
                if (emojiInput.emojiInput.SimulationTick <= remote.SimulationTick)
                {
                    emojiInput.Destroy();
                }
            }
        }
    }
}
