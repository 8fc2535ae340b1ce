/*
 * Records each emoji input added on the input context into the history context, stamped with the
 * global clock tick at the time of recording. It reacts to EmojiInput, not to the PreEmojiInput
 * component that InputAckSystem acknowledges.
 */
using System.Collections.Generic;
using Entitas;

public class ServerEmojiInputHistoryWriterSystem : ReactiveSystem<InputEntity>
{
    private readonly HistoryContext _historyContext;
    
    private readonly IGroup<GameEntity> _globalClockGroup;
    
    public ServerEmojiInputHistoryWriterSystem(
        HistoryContext historyContext, 
        InputContext inputContext, 
        GameContext gameContext)
        : base(inputContext)
    {
        _historyContext = historyContext;
        
        // Requiring both Clock and GlobalClock restricts the stamp to the global clock's tick.
        _globalClockGroup = gameContext.GetGroup(GameMatcher.AllOf(
            GameMatcher.Clock, 
            GameMatcher.GlobalClock));
    }
    
    protected override ICollector<InputEntity> GetTrigger(IContext<InputEntity> context)
    {
        return context.CreateCollector(InputMatcher.EmojiInput.Added());
    }

    protected override bool Filter(InputEntity entity)
    {
        return entity.hasEmojiInput;
    }

    protected override void Execute(List<InputEntity> entities)
    {
        // The clock loop is outermost, so with no global clock nothing is recorded, and each extra
        // global clock would write every input again.
        foreach (var clock in _globalClockGroup)
        {
            foreach (var inputEntity in entities)
            {
                var emojiInput = inputEntity.emojiInput;
                var historyEntity = _historyContext.CreateEntity();
                historyEntity.AddEmojiInput(
                    emojiInput.SimulationTick,
                    emojiInput.OwnerId,
                    emojiInput.EmojiId);
                // This is the server's tick at the time of recording, kept alongside the client's
                // SimulationTick copied above.
                historyEntity.AddClock(clock.clock.Tick);
            }
        }
    }
}
