/*
 * Records each newly added throw input as a new history-context entity holding only its simulation
 * tick and owner id. The input entity is not altered.
 */
using System.Collections.Generic;
using Entitas;

public class ClientThrowInputHistoryWriterSystem : ReactiveSystem<InputEntity>
{
	private readonly HistoryContext _historyContext;
	private readonly IGroup<GameEntity> _freezeGroup;
	private readonly IGroup<GameEntity> _remoteOpponent;

	public ClientThrowInputHistoryWriterSystem(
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
				.ThrowInput
				.Added());
	}

	protected override bool Filter(InputEntity entity)
	{
		// Collected entities can lose the component before Execute, so this recheck keeps them out
		// of history.
		return entity.hasThrowInput;
	}

	protected override void Execute(List<InputEntity> entities)
	{
		foreach (var throwEntity in entities)
		{
			var input = throwEntity.throwInput;
			_historyContext.CreateEntity().AddThrowInput(
				input.SimulationTick,
				input.OwnerId);
		}
	}
}
