/*
 * Sets the Enabled flag each frame on every entity having TouchFeedback and Owner, which the swipe
 * systems select when a touch begins.
 */
using Entitas;

public class SwipeEnableVisualSystem : IExecuteSystem
{
	GameContext _gameContext;

	IGroup<GameEntity> _group;

	public SwipeEnableVisualSystem (GameContext gameContext)
	{
		_gameContext = gameContext;
		_group = gameContext.GetGroup (GameMatcher.AllOf (GameMatcher.TouchFeedback, GameMatcher.Owner));
	}

	public void Execute ()
	{
		foreach (GameEntity entity in _group) {
			entity.isEnabled = true;
		}
	}
}
