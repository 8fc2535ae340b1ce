/*
 * Mirrors every newly added move input into the history context as a fresh entity holding its
 * tick, owner, position and rally values. History therefore keeps its own entity for each move
 * input.
 */
using System.Collections.Generic;
using Entitas;

public class ClientMoveInputHistoryWriterSystem : ReactiveSystem<InputEntity>
{
	private readonly HistoryContext _historyContext;
	private readonly IGroup<GameEntity> _freezeGroup;
	private readonly IGroup<GameEntity> _remoteOpponent;

	public ClientMoveInputHistoryWriterSystem(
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
				.MoveInput
				.Added());
	}

	protected override bool Filter(InputEntity entity)
	{
		// Filters out collected entities whose move input was removed between the trigger and this
		// Execute.
		return entity.hasMoveInput;
	}

	protected override void Execute(List<InputEntity> entities)
	{
		foreach (var moveEntity in entities)
		{
			var moveInput = moveEntity.moveInput;
			_historyContext.CreateEntity().AddMoveInput(
				moveInput.SimulationTick,
				moveInput.OwnerId,
				moveInput.Position,
				moveInput.Rally);
		}
	}
}
