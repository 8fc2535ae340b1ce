/*
 * Installs a global log prefix taken from Logger entities in the game context, and separately
 * resets it.
 */
using Entitas;

public class LoggerCleanupSystem : IExecuteSystem
{
	private readonly IGroup<GameEntity> _group;

	public LoggerCleanupSystem(GameContext gameContext)
	{
		_group = gameContext.GetGroup(GameMatcher.Logger);
	}

	public void Execute()
	{
		foreach (var entity in _group.GetEntities())
		{
			// Resets once per Logger entity, so with no Logger entity the modifier is left as it
			// is.
			Logger.ResetModifier();
		}
	}
}

public class LoggerSystem : IExecuteSystem
{
	private readonly IGroup<GameEntity> _group;

	public LoggerSystem(GameContext gameContext)
	{
		_group = gameContext.GetGroup(GameMatcher.Logger);
	}

	public void Execute()
	{
		foreach (var entity in _group.GetEntities())
		{
			var loggerComponent = entity.logger;
			// Each entity overwrites the previous modifier, so with several Logger entities only
			// the last one's prefix applies.
			Logger.LogModifier = data =>
			{
				return $"{loggerComponent.Prefix}{data.ToString()}";
			};
		}
	}
}
