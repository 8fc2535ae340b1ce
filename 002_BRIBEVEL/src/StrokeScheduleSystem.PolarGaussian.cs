/*
 * Saves randomized stroke inputs for aiming, non-stroker players with the random polar input type.
 * It does this once per ball whenever a touch ends or any entity carries the StrokeInputTimeout
 * flag. For each court terrain and aimer, it draws a randomized aim, copies its polar values onto
 * the aimer's component, and stores its stroke velocity in a new saved input entity. Aimers
 * flagged for intersection errors draw within their inbounds rectangle. Ended touches with a swipe
 * also queue fake stroke animations for local, non-server, non-aiming players.
 */
using Entitas;
using UnityEngine;

public class PolarGaussianStrokeScheduleSystem : IExecuteSystem
{
	private readonly GameplayConfig _config;
	private readonly GameContext _gameContext;
	private readonly GameStateContext _gameStateContext;
	private readonly IGroup<GameEntity> _aimingGroup;
	private readonly IGroup<GameEntity> _ballGroup;
	private readonly IGroup<GameEntity> _fakeableStrokeAnimationGroup;
	private readonly IGroup<GameEntity> _strokeTimeoutGroup;
	private readonly IGroup<GameEntity> _swipeGroup;
	private readonly IGroup<InputEntity> _touchEndedGroup;
	private readonly IGroup<GameStateEntity> _courtTerrainGroup;
	private readonly IGroup<GameStateEntity> _inboundsGroup;

	public PolarGaussianStrokeScheduleSystem(
		GameplayConfig config,
		GameContext gameContext,
		InputContext inputContext,
		GameStateContext gameStateContext)
	{
		_config = config;
		_gameContext = gameContext;
		_gameStateContext = gameStateContext;

		_touchEndedGroup = inputContext.GetGroup(InputMatcher.TouchEnded);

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
					GameMatcher.RandomPolarInputType,
					GameMatcher.Team)
				.NoneOf(
					GameMatcher.Stroker));

		_fakeableStrokeAnimationGroup = gameContext.GetGroup(GameMatcher
			.AllOf(
				GameMatcher.Clock,
				GameMatcher.Player, 
				GameMatcher.LocalPlayer,
				GameMatcher.RandomPolarInputType)
			.NoneOf(
				GameMatcher.Server,
				GameMatcher.Aim));

		_swipeGroup = gameContext.GetGroup(GameMatcher.Swipe);
		_strokeTimeoutGroup = gameContext.GetGroup(GameMatcher.StrokeInputTimeout);
		_courtTerrainGroup = gameStateContext.GetGroup(GameStateMatcher.CourtTerrain);
		_inboundsGroup = gameStateContext.GetGroup(GameStateMatcher.InboundsArea); 
	}

	public void Execute()
	{
		foreach (var e in _touchEndedGroup)
		{
			foreach (var s in _swipeGroup)
			{
				AddFakeStrokeAnimation();
			}

			foreach (var ballEntity in _ballGroup)
			{
				CreateSavedStrokeInputForEachAim(ballEntity);
			}
		}

		// Both triggers can fire in the same frame, which saves two inputs per aimer per ball.
		if (_strokeTimeoutGroup.count > 0)
		{
			foreach (var ballEntity in _ballGroup)
			{
				CreateSavedStrokeInputForEachAim(ballEntity);
			}
		}
	}

	private void CreateSavedStrokeInputForEachAim(GameEntity ballEntity)
	{
		foreach (var terrainEntity in _courtTerrainGroup)
		{
			// With several terrain entities, each aimer gets one saved input per terrain, per ball
			// and per trigger.
			foreach (var aimEntity in _aimingGroup)
			{
				PolarRandomizedAim randomizedAim;
				if (aimEntity.isRandomPolarIntersectionError)
				{
					randomizedAim = GetRandomizedAimGuaranteedIntersection(terrainEntity, aimEntity, ballEntity);
				}
				else
				{
					randomizedAim = GetRandomizedAim(terrainEntity, aimEntity, ballEntity);
				}

				// The drawn polar values are written directly into the aimer's existing component
				// fields.
				aimEntity.randomPolarInputType.C = randomizedAim.RandomPolar.C;
				aimEntity.randomPolarInputType.Rand = randomizedAim.RandomPolar.Rand;
				aimEntity.randomPolarInputType.RadialError = randomizedAim.RandomPolar.RadialError;
				aimEntity.randomPolarInputType.SignedAngleFromForwardDirection = randomizedAim.RandomPolar.SignedAngleFromForwardDirection;

				// Only the velocity comes from the randomized aim. The target position, speed,
				// direction and swipe length are the aimer's own unrandomized values.
				_gameContext.CreateEntity().AddSavedStrokeInput(
					aimEntity.player.Id,
					randomizedAim.Aim.StrokeVelocity,
					aimEntity.aim.TargetPosition,
					aimEntity.aim.NormalizedSpeed,
					aimEntity.aim.AimDirection.normalized,
					aimEntity.aim.SwipeLength);
			}
		}
	}

	private PolarRandomizedAim GetRandomizedAimGuaranteedIntersection(
		GameStateEntity terrainEntity, 
		GameEntity strokerEntity,
		GameEntity ballEntity)
	{
		Rect? inboundsRect = null;
		// If several inbounds areas match the player id, the last one enumerated wins. If none
		// match, inboundsRect stays null and .Value below throws InvalidOperationException.
		foreach (var inboundsEntity in _gameStateContext.GetEntitiesWithInboundsArea(strokerEntity.player.Id))
		{
			inboundsRect = inboundsEntity.rect.Value;
		}
		var constants = new TrajectoryMath.WorldConstants(1, -9.8f, terrainEntity.courtTerrain.TerminalVelocity);

		var randomizer = new PolarStrokeRandomIntersectionStrategy(_config.Parameters);
		PolarRandomizedAim aim;
		// Swipe-speed players pass their normalized swipe speed to the speed-dependent draw, and
		// others use the uniform draw. Both draws aim at the original target position and time to
		// land.
		if (strokerEntity.isRandomPolarSwipeSpeed)
		{
			aim = randomizer.RandomInitialVelocityDependOnStrokeSpeed(
				constants,
				ballEntity.ballScore.Score, 
				strokerEntity.aim.NormalizedSpeed,
				ballEntity.strokeContact.StrokePoint,
				strokerEntity.aim.OriginalTargetPosition,
				strokerEntity.aim.TimeToLand, 
				inboundsRect.Value);
		}
		else
		{
			aim = randomizer.RandomInitialVelocityUniform(
				constants,
				ballEntity.ballScore.Score,
				ballEntity.strokeContact.StrokePoint,
				strokerEntity.aim.OriginalTargetPosition, 
				strokerEntity.aim.TimeToLand, 
				inboundsRect.Value);
		}

		return aim;
	}

	private PolarRandomizedAim GetRandomizedAim(
		GameStateEntity terrainEntity, 
		GameEntity strokerEntity, 
		GameEntity ballEntity)
	{
		var constants = new TrajectoryMath.WorldConstants(1, -9.8f, terrainEntity.courtTerrain.TerminalVelocity);
		// Same choice of draw as the intersection variant, but with no inbounds bound.
		var randomizer = new PolarStrokeRandomStrategy(_config.Parameters);

		PolarRandomizedAim aim;
		if (strokerEntity.isRandomPolarSwipeSpeed)
		{
			aim = randomizer.RandomInitialVelocityDependOnStrokeSpeed(
				constants,
				ballEntity.ballScore.Score, 
				strokerEntity.aim.NormalizedSpeed,
				ballEntity.strokeContact.StrokePoint,
				strokerEntity.aim.OriginalTargetPosition,
				strokerEntity.aim.TimeToLand);
		}
		else
		{
			aim = randomizer.RandomInitialVelocityUniform(
				constants,
				ballEntity.ballScore.Score,
				ballEntity.strokeContact.StrokePoint,
				strokerEntity.aim.OriginalTargetPosition, 
				strokerEntity.aim.TimeToLand);
		}

		return aim;
	}

	void AddFakeStrokeAnimation()
	{
		foreach (var e in _fakeableStrokeAnimationGroup)
		{
			bool playerHasAnimation = _gameContext
				.GetEntitiesWithFakeStrokeAnimation(e.player.Id).Count > 0;
			if (!playerHasAnimation)
			{
				// The animation starts one tick ahead and spans 20 ticks, so tick 100 gives 101 to
				// 121.
				_gameContext.CreateEntity()
					.AddFakeStrokeAnimation(e.player.Id,
						e.clock.Tick + 1,
						e.clock.Tick + 21);
			}
		}
	}
}
