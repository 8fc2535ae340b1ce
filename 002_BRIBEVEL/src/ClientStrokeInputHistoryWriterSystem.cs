/*
 * Copies each newly added stroke input into a new history-context entity. The copy holds its tick,
 * owner, initial velocity, target position, and swipe speed, direction and length. The input
 * entity stays as it was.
 */
using System.Collections.Generic;
using Entitas;

public class ClientStrokeInputHistoryWriterSystem : ReactiveSystem<InputEntity>
{
	private readonly HistoryContext _historyContext;
	private readonly IGroup<GameEntity> _freezeGroup;
	private readonly IGroup<GameEntity> _remoteOpponent;

	public ClientStrokeInputHistoryWriterSystem(HistoryContext historyContext, IContext<InputEntity> inputContext)
		: base(inputContext)
	{
		_historyContext = historyContext;
	}

	protected override ICollector<InputEntity> GetTrigger(IContext<InputEntity> context)
	{
		return context.CreateCollector(InputMatcher.StrokeInput.Added());
	}

	protected override bool Filter(InputEntity entity)
	{
		// Guards against entities collected on add whose stroke input was removed before this ran.
		return entity.hasStrokeInput;
	}

	protected override void Execute(List<InputEntity> entities)
	{
		foreach (var strokeEntity in entities)
		{
			var stroke = strokeEntity.strokeInput;
			_historyContext.CreateEntity().AddStrokeInput(
				stroke.SimulationTick,
				stroke.OwnerId,
				stroke.InitialVelocity,
				stroke.TargetPosition,
				stroke.SwipeNormalizedSpeed,
				stroke.SwipeDirection,
				stroke.SwipeLength);
		}
	}
}
