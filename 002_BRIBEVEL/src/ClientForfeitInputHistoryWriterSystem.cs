/*
 * Records each newly added forfeit input as a new history-context entity with the same simulation
 * tick and owner id, and logs one line per recorded forfeit. The input entity is not changed.
 */
using System.Collections.Generic;
using Entitas;

public class ClientForfeitInputHistoryWriterSystem : ReactiveSystem<InputEntity>
{
	private readonly HistoryContext _historyContext;
	private readonly IGroup<GameEntity> _freezeGroup;
	private readonly IGroup<GameEntity> _remoteOpponent;

	public ClientForfeitInputHistoryWriterSystem(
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
				.ForfeitInput
				.Added());
	}

	protected override bool Filter(InputEntity entity)
	{
		// Rechecks at execution time, because an entity collected on add may have had the
		// component removed since.
		return entity.hasForfeitInput;
	}

	protected override void Execute(List<InputEntity> entities)
	{
		foreach (var forfeitEntity in entities)
		{
			var input = forfeitEntity.forfeitInput;
			_historyContext.CreateEntity().AddForfeitInput(
				input.SimulationTick,
				input.OwnerId);
			Logger.Log("Adds forfeit in history");
		}
	}
}
