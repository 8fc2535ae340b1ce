/*
 * Saves stroke inputs from aiming players who lack the random polar input type. It does this when
 * a touch ends, and again when a ball enters a one-frame timing window before its stroke contact.
 * When a swipe entity exists, an ended touch also starts a 20-tick fake stroke animation for
 * local, non-server, non-aiming players who don't already have one. Nothing runs unless timed
 * strokes are enabled in the config.
 */
using Entitas;
using UnityEngine;

public class PerfectStrokeInputScheduleSystem : IExecuteSystem
{
	private readonly GameplayConfig _config;
	private readonly GameContext _gameContext;
	private readonly IGroup<GameEntity> _aimingGroup;
	private readonly IGroup<GameEntity> _ballGroup;
	private readonly IGroup<GameEntity> _fakeableStrokeAnimationGroup;
	private readonly IGroup<GameEntity> _swipeGroup;
	private readonly IGroup<InputEntity> _touchEndedGroup;

	public PerfectStrokeInputScheduleSystem(
		GameplayConfig config,
		GameContext gameContext,
		InputContext inputContext)
	{
		_config = config;
		_gameContext = gameContext;

		_touchEndedGroup = inputContext.GetGroup(InputMatcher.TouchEnded);

		_aimingGroup = gameContext.GetGroup(
			GameMatcher
				.AllOf(
					GameMatcher.Clock,
					GameMatcher.Player,
					GameMatcher.Aim)
				.NoneOf(
					GameMatcher.RandomPolarInputType));
		_ballGroup = gameContext.GetGroup(
			GameMatcher.AllOf(
				GameMatcher.Ball, 
				GameMatcher.BallScore, 
				GameMatcher.StrokeContact));

		_fakeableStrokeAnimationGroup = gameContext.GetGroup(GameMatcher
			.AllOf(
				GameMatcher.Clock,
				GameMatcher.Player, 
				GameMatcher.LocalPlayer)
			.NoneOf(
				GameMatcher.Server,
				GameMatcher.Aim,
				GameMatcher.RandomPolarInputType));

		_swipeGroup = gameContext.GetGroup(GameMatcher.Swipe);
	}

	public void Execute()
	{
		if (!_config.HasTimedStrokes)
		{
			return;
		}

		foreach (var e in _touchEndedGroup)
		{
			foreach (var s in _swipeGroup)
			{
				// Called once per swipe entity, and the per-player check inside keeps repeat calls
				// from adding a second animation for the same player.
				AddFakeStrokeAnimation();
			}

			// Runs once per ended touch, so two ended touches in one frame save two inputs per
			// aiming player.
			CreateSavedStrokeInputForEachAim();
		}

		foreach (var ballEntity in _ballGroup)
		{
			var ball = ballEntity.ball;
			var flightState = ballEntity.flightState;
			flightState.Trajectory();

			// Window start T = contact ticks × unscaled fixed step + tolerance − frame time. For
			// example, 10 × 0.02 + 0.05 − 0.016 = 0.234 s, so the check below fires when the ball
			// time lies in [0.234, 0.25).
			var totalTimeBeforeBallStrokeWindow = ballEntity.strokeContact.TicksFromInitialPosition * _gameContext.timeScale.unscaledFixedDeltaTime
				+ _config.Parameters.StrokeTimeTolerance
				- Time.deltaTime;

			var timeElapsedSpawn = ball.ParametricTime / flightState.Constants.Power / _gameContext.timeScale.Factor;
			var totalTimeBallAlive = Time.fixedTime - timeElapsedSpawn;
			// Algebraically this equals the elapsed spawn time plus (Time.time − Time.fixedTime),
			// which shifts the fixed-step elapsed time onto frame time.
			var remainingTimeBallAlive = Time.time - totalTimeBallAlive;

			if (totalTimeBeforeBallStrokeWindow <= remainingTimeBallAlive && 
				remainingTimeBallAlive < totalTimeBeforeBallStrokeWindow + Time.deltaTime)
			{
				CreateSavedStrokeInputForEachAim();
			}
		}
	}

	private void CreateSavedStrokeInputForEachAim()
	{
		foreach (var aimEntity in _aimingGroup)
		{
			Logger.Log($"Save input with timeToLand: {aimEntity.aim.TimeToLand} at tick {aimEntity.clock.Tick}");

			_gameContext.CreateEntity().AddSavedStrokeInput(
				aimEntity.player.Id,
				aimEntity.aim.StrokeVelocity,
				aimEntity.aim.TargetPosition,
				aimEntity.aim.NormalizedSpeed,
				aimEntity.aim.AimDirection.normalized,
				aimEntity.aim.SwipeLength);
		}
	}

	void AddFakeStrokeAnimation()
	{
		foreach (var e in _fakeableStrokeAnimationGroup)
		{
			bool playerHasAnimation = _gameContext
				.GetEntitiesWithFakeStrokeAnimation(e.player.Id).Count > 0;
			if (!playerHasAnimation)
			{
				_gameContext.CreateEntity()
					.AddFakeStrokeAnimation(e.player.Id,
						e.clock.Tick,
						e.clock.Tick + 20);
			}
		}
	}
}
