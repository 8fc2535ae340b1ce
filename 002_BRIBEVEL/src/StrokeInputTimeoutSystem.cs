/*
 * Raises a StrokeInputTimeout flag on aiming random-polar players who are not the stroker when a
 * ball reaches its stroke window. A separate cleanup pass clears every such flag. The polar
 * scheduler saves inputs while any entity carries the flag.
 */
using Entitas;
using UnityEngine;

public class StrokeInputTimeoutCleanupSystem : IExecuteSystem
{
	private readonly IGroup<GameEntity> _strokeTimeoutGroup;

	public StrokeInputTimeoutCleanupSystem(GameContext gameContext)
	{
		_strokeTimeoutGroup = gameContext.GetGroup(GameMatcher.StrokeInputTimeout);
	}
	
	public void Execute()
	{
		// GetEntities takes a snapshot, because clearing the flag removes each entity from the
		// group mid-loop.
		foreach (var entity in _strokeTimeoutGroup.GetEntities())
		{
			entity.isStrokeInputTimeout = false;
		}
	}
}

public class StrokeInputTimeoutCreateSystem : IExecuteSystem
{
	private readonly GameplayConfig _config;
	private readonly GameContext _gameContext;
	private readonly IGroup<GameEntity> _aimingGroup; 
	private readonly IGroup<GameEntity> _ballGroup;
	private readonly IGroup<GameStateEntity> _courtTerrainGroup;

	public StrokeInputTimeoutCreateSystem(
		GameplayConfig config,
		GameContext gameContext)
	{
		_gameContext = gameContext;
		_config = config;

		_ballGroup = gameContext.GetGroup(
			GameMatcher.AllOf(
				GameMatcher.Ball, 
				GameMatcher.BallScore, 
				GameMatcher.StrokeContact));
		_aimingGroup = gameContext.GetGroup(
			GameMatcher
				.AllOf(
					GameMatcher.Clock,
					GameMatcher.Aim,
					GameMatcher.Player,
					GameMatcher.RandomPolarInputType)
				.NoneOf(
					GameMatcher.Stroker));
	}

	public void Execute()
	{
		foreach (var ballEntity in _ballGroup)
		{
			var ball = ballEntity.ball;
			var flightState = ballEntity.flightState;
			flightState.Trajectory();

			var totalTimeBeforeBallStrokeWindow = ballEntity.strokeContact.TicksFromInitialPosition * _gameContext.timeScale.unscaledFixedDeltaTime
				+ _config.Parameters.StrokeTimeTolerance;
			var strokeWindowStartTime = totalTimeBeforeBallStrokeWindow - Time.deltaTime;
			// The window is two frames wide around T = ticks × unscaled fixed step + tolerance.
			// With T = 0.25 and a 0.016 s frame, it fires for ball times in [0.234, 0.266).
			var strokeWindowEndTime = totalTimeBeforeBallStrokeWindow + Time.deltaTime;

			var timeElapsedSpawn = ball.ParametricTime / flightState.Constants.Power / _gameContext.timeScale.Factor;
			var totalTimeBallAlive = Time.fixedTime - timeElapsedSpawn;
			var remainingTimeBallAlive = Time.time - totalTimeBallAlive;

			if (strokeWindowStartTime <= remainingTimeBallAlive && 
				remainingTimeBallAlive < strokeWindowEndTime)
			{
				foreach (var aimEntity in _aimingGroup)
				{
					// Flags every matching aimer, not only players linked to this ball.
					aimEntity.isStrokeInputTimeout = true;
				}
			}
		}
	}
}
