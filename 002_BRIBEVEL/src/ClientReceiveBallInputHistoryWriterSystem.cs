/*
 * Copies each newly added receive-ball input into a new history entity holding only the simulation
 * tick and owner id. The reactive collector gathers inputs as the component is added rather than
 * scanning every frame.
 */
using System.Collections.Generic;
using Entitas;

public class ClientReceiveBallInputHistoryWriterSystem : ReactiveSystem<InputEntity>
{
	private readonly HistoryContext _historyContext;
	private readonly IGroup<GameEntity> _freezeGroup;
	private readonly IGroup<GameEntity> _remoteOpponent;

	public ClientReceiveBallInputHistoryWriterSystem(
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
				.ReceiveBallInput
				.Added());
	}

	protected override bool Filter(InputEntity entity)
	{
		// Skips collected entities that no longer carry the component when Execute runs.
		return entity.hasReceiveBallInput;
	}

	protected override void Execute(List<InputEntity> entities)
	{
		foreach (var receiveEntity in entities)
		{
			var receive = receiveEntity.receiveBallInput;
			_historyContext.CreateEntity().AddReceiveBallInput(
				receive.SimulationTick,
				receive.OwnerId);
		}
	}
}
