/*
 * Copies each newly added emoji input into a new history-context entity with the same tick, owner
 * and emoji id. The input entity itself is left untouched.
 */
using System.Collections.Generic;
using Entitas;

public class ClientEmojiInputHistoryWriterSystem : ReactiveSystem<InputEntity>
{
	private readonly HistoryContext _historyContext;
	private readonly IGroup<GameEntity> _freezeGroup;
	private readonly IGroup<GameEntity> _remoteOpponent;

	public ClientEmojiInputHistoryWriterSystem(
		HistoryContext historyContext, 
		IContext<InputEntity> inputContext) : 
		base(inputContext)
	{
		_historyContext = historyContext;
	}

	protected override ICollector<InputEntity> GetTrigger(IContext<InputEntity> context)
	{
		return context.CreateCollector(
			InputMatcher
				.EmojiInput
				.Added());
	}

	protected override bool Filter(InputEntity entity)
	{
		// Entities are collected when the component is added but processed later, so this drops
		// any that lost the component before Execute ran.
		return entity.hasEmojiInput;
	}

	protected override void Execute(List<InputEntity> entities)
	{
		foreach (var emojiEntity in entities)
		{
			var input = emojiEntity.emojiInput;
			_historyContext.CreateEntity().AddEmojiInput(
				input.SimulationTick,
				input.OwnerId,
				input.EmojiId);
		}
	}
}
