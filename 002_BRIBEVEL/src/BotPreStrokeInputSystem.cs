/*
 * Turns each bot's stroke decision into a pre-stroke input for the current global tick. A bot and
 * ball pair qualifies when the ball is owned by the bot or marked as a valid trajectory. For each
 * pair, it picks a random landing point inside the rules' in-bounds rectangle and derives a capped
 * flight time from a random swipe speed. It then builds world constants whose power depends on
 * serving or rallying, and asks the polar random strategy for an initial velocity. The strategy's
 * random polar values are copied onto the bot before the input is created.
 */
using Entitas;
using Pitaya.Models;
using Pitaya.OfflineModels;
using UnityEngine;
using System;

public class BotPreStrokeInputSystem : IExecuteSystem
{
    readonly GameplayParameters _gameplayParameters;

    /// <summary>
    /// Built once from the config parameters and reused for every stroke.
    /// </summary>
    readonly PolarStrokeRandomStrategy _randomStrategy;

    readonly InputContext _inputContext;

    readonly GameContext _gameContext;

    readonly IGroup<GameEntity> _botGroup;

    readonly IGroup<GameEntity> _ballGroup;

    readonly IGroup<GameStateEntity> _gameStateGroup;

    public BotPreStrokeInputSystem(GameplayConfig config, GameContext gameContext, GameStateContext gameStateContext, InputContext context)
    {
        _randomStrategy = new PolarStrokeRandomStrategy(config.Parameters);
        _gameplayParameters = config.Parameters;
        _inputContext = context;
        _gameContext = gameContext;
        // A bot qualifies only in a pass where BotStrokeDecision was added after
        // BotDecisionCleanupSystem ran, and only while it is receiving or serving.
        _botGroup = gameContext.GetGroup(
            GameMatcher.AllOf(
                GameMatcher.Player,
                GameMatcher.Bot,
                GameMatcher.Clock,
                GameMatcher.GameplayAttributes,
                GameMatcher.Team,
                GameMatcher.BotStrokeDecision)
            .AnyOf(
                GameMatcher.Receiver,
                GameMatcher.Serving));

        _ballGroup = gameContext.GetGroup(
            GameMatcher.AllOf(
                GameMatcher.Ball,
                GameMatcher.BallScore,
                GameMatcher.FlightState,
                GameMatcher.StrokeContact,
                GameMatcher.Owner));

        _gameStateGroup = gameStateContext.GetGroup(
            GameStateMatcher.AllOf(
                GameStateMatcher.CourtTerrain,
                GameStateMatcher.GameState,
                GameStateMatcher.Score,
                GameStateMatcher.Rules));
    }

    public void Execute()
    {
        foreach (var gameStateEntity in _gameStateGroup)
        {
            foreach (var strikerEntity in _botGroup)
            {
                foreach (var ballEntity in _ballGroup)
                {
                    // Either test is enough, so a valid-trajectory ball qualifies whoever owns it,
                    // and each such ball yields its own input.
                    if (ballEntity.owner.Id == strikerEntity.player.Id || ballEntity.isValidTrajectory)
                    {
                        var onTick = _gameContext.globalClockEntity.clock.Tick;
                        // isBotReturnBall picks the quadrant nearest an opponent. Otherwise the
                        // target is any point of the in-bounds rectangle, cut to its baseline half
                        // when serving.
                        var targetPosition = strikerEntity.isBotReturnBall ? GetTargetPositionCloseToOpponent(strikerEntity.team, gameStateEntity.score, gameStateEntity.rules) : GetTargetPosition(strikerEntity.team, gameStateEntity.score, gameStateEntity.rules);
                        var aimDirection = targetPosition - ballEntity.strokeContact.StrokePoint;
                        // Height is dropped so the aim is horizontal. The normalised result goes
                        // into the input, and a target straight above or below the contact point
                        // gives a zero vector.
                        aimDirection.y = 0;

                        // Uniform from 0.6 to 1.0; a faster swipe means a shorter flight time in
                        // GetInitialTimeToLand.
                        var swipeNormalizedSpeed = 0.6f + UnityEngine.Random.Range(0f, 0.4f);

                        var timeToLandInSeconds = GetInitialTimeToLand(swipeNormalizedSpeed, targetPosition, aimDirection, ballEntity.ball, strikerEntity.gameplayAttributes, gameStateEntity, ballEntity.strokeContact);

                        var constants = GetNotDumpedStrokeConstants(ballEntity, strikerEntity, gameStateEntity.courtTerrain.TerminalVelocity);

                        // Power-dump extra time is skipped for the server. It is added before the
                        // 2 s cap, so the total still never exceeds 2 s.
                        if (strikerEntity.isPowerDump && !strikerEntity.hasServer)
                        {
                            var powerDumpIncrease = StrokeUtil.GetPowerDumpedTimeToLandIncrease(_gameplayParameters, ballEntity.ballScore.Score);
                            timeToLandInSeconds += powerDumpIncrease;
                        }

                        //hard cap on time to land, to prevent bot sending balls too high
                        timeToLandInSeconds = Mathf.Min(timeToLandInSeconds, 2f);

                        var polarRandomAim = _randomStrategy.RandomInitialVelocityUniform(constants, ballEntity.ballScore.Score, ballEntity.strokeContact.StrokePoint, targetPosition, timeToLandInSeconds);

                        // Fields are set in place on the existing component rather than through a
                        // Replace call, so Entitas raises no replaced event for this change.
                        strikerEntity.randomPolarInputType.C = polarRandomAim.RandomPolar.C;
                        strikerEntity.randomPolarInputType.Rand = polarRandomAim.RandomPolar.Rand;
                        strikerEntity.randomPolarInputType.RadialError = polarRandomAim.RandomPolar.RadialError;
                        strikerEntity.randomPolarInputType.SignedAngleFromForwardDirection = polarRandomAim.RandomPolar.SignedAngleFromForwardDirection;

                        _inputContext.CreateEntity().AddPreStrokeInput(onTick, strikerEntity.player.Id, polarRandomAim.Aim.StrokeVelocity, targetPosition, swipeNormalizedSpeed, aimDirection.normalized, 0f);
                        Logger.Log("Add pre stroke input for bot " + strikerEntity.player.Id + " at sim tick " + onTick);
                    }
                }
            }
        }
    }

	/// <summary>
	/// Returns a random point in the team's in-bounds rectangle; a serving team uses only the
	/// baseline half of it.
	/// </summary>
	private Vector3 GetTargetPosition(TeamComponent botTeam, ScoreComponent scores, RulesComponent rules)
	{
		var isServing = _gameContext.TeamIsServing(botTeam.Team);
		var withinBounds = GetWithinBoundsRect(botTeam, scores, rules);

		if (isServing)
		{
            withinBounds = GetBaselineRect(withinBounds);
		}

		return GetRandomPosition(withinBounds);
	}

    /// <summary>
    /// When not serving, the in-bounds rectangle is split into quadrants and the one nearest an
    /// opponent is used. When serving, it uses the same baseline half as GetTargetPosition.
    /// </summary>
    private Vector3 GetTargetPositionCloseToOpponent(TeamComponent botTeam, ScoreComponent scores, RulesComponent rules)
    {
        var closestRect = new Rect();

        var isServing = _gameContext.TeamIsServing(botTeam.Team);
        var withinBounds = GetWithinBoundsRect(botTeam, scores, rules);

        if (!isServing)
        {
            closestRect = GetClosestRectFromOpponent(botTeam.GetOpponentTeam(), withinBounds);
        }
        else
        {
            closestRect = GetBaselineRect(withinBounds);
        }

        return GetRandomPosition(closestRect);
    }

    /// <summary>
    /// Keeps the half of the rectangle farther from z = 0, since rect y holds world z. Example: y
    /// 2..12 (centre 7) shifts up by 5 to 7..17, then halving gives 7..12. A rect at y -12..-2
    /// (centre -7) is not shifted, and halving keeps -12..-7.
    /// </summary>
    private Rect GetBaselineRect(Rect withinBounds)
    {
        var baselineRect = withinBounds;

        if (baselineRect.center.y > 0)
        {
            baselineRect.center += new Vector2(0, withinBounds.height / 2);
        }

        baselineRect.height /= 2;

        return baselineRect;
    }

    /// <summary>
    /// Each opponent overwrites the choice, so with several opponents the last one enumerated
    /// decides. With none, the zero-size default Rect comes back and the target becomes the origin.
    /// </summary>
    private Rect GetClosestRectFromOpponent(Team opponentTeam, Rect withinBounds)
    {
        var closestRect = new Rect();
        var width = withinBounds.width / 2;
        var height = withinBounds.height / 2;

        var northWestRect = new Rect(withinBounds.x, withinBounds.y + height, width, height);
        var southWestRect = new Rect(withinBounds.x, withinBounds.y, width, height);
        var northEastRect = new Rect(withinBounds.x + width, withinBounds.y + height, width, height);
        var southEastRect = new Rect(withinBounds.x + width, withinBounds.y, width, height);

        var rects = new Rect[]
        {
            northWestRect,
            southWestRect,
            northEastRect,
            southEastRect
        };

        foreach (var opponentEntity in _gameContext.GetEntitiesWithTeam(opponentTeam))
        {
            closestRect = GetClosestRect(rects, opponentEntity.position.Position);
        }

        return closestRect;
    }

    /// <summary>
    /// Measures from each quadrant centre to the point's To2d projection. Ties keep the earlier
    /// rectangle because the comparison is strict.
    /// </summary>
    private Rect GetClosestRect(Rect[] rects, Vector3 point)
    {
        var pos = point.To2d();
        var closestRect = new Rect();
        var distance = Mathf.Infinity;

        foreach (var rect in rects)
        {
            var dist = (rect.center - pos).magnitude;
            if (dist < distance)
            {
                distance = dist;
                closestRect = rect;
            }
        }

        return closestRect;
    }

	/// <summary>
	/// Takes the serve or rally in-bounds rectangle from the rules, depending on whether the bot's
	/// team is serving, and passes in both teams' scores.
	/// </summary>
	private Rect GetWithinBoundsRect(TeamComponent botTeam, ScoreComponent scores, RulesComponent rules)
	{
		var isServing = _gameContext.TeamIsServing(botTeam.Team);
		var rulesEntity = rules.Rules;
		var scoreTeamA = scores.ScoreTeamA;
		var scoreTeamB = scores.ScoreTeamB;

		if (!isServing)
		{
			return rulesEntity.GetRallyInboundsRect(scoreTeamA, scoreTeamB, botTeam.Team);
		}
		return rulesEntity.GetServeInboundsRect(scoreTeamA, scoreTeamB, botTeam.Team);
	}

	/// <summary>
	/// Draws x and z only from the first 90% of each side and sets y to 0. For x starting at 0 with
	/// width 10, x falls in 0 to 9.
	/// </summary>
	private Vector3 GetRandomPosition(Rect rect)
	{
		var xpos = UnityEngine.Random.Range(rect.position.x, rect.position.x + rect.width * 0.9f);
		var zpos = UnityEngine.Random.Range(rect.position.y, rect.position.y + rect.height * 0.9f);

		return new Vector3(xpos, 0, zpos);
	}

    /// <summary>
    /// The lower bound is the larger of straight-line distance over 50 and the planner's minimum
    /// time clearing net height plus two ball radii. The result lerps from that bound toward 2 s
    /// with t = 1 - speed. For example, a 0.5 s bound at speed 0.8 gives Lerp(0.5, 2, 0.2) = 0.8 s,
    /// and speed 1.0 returns the bound itself.
    /// </summary>
    float GetInitialTimeToLand(float swipeNormalizedSpeed, Vector3 targetPosition, Vector3 aimDirection, BallComponent ball, GameplayAttributesComponent attributes, GameStateEntity gameStateEntity, StrokeContactComponent strokeContact)
	{
		var rules = gameStateEntity.rules;

		//These constants are for prediction for bot AI. Doesn't have to be very accurate
		var defaultBotConstants = new TrajectoryMath.WorldConstants(1f, -9.8f, gameStateEntity.courtTerrain.TerminalVelocity);
		var trajectoryPlanner = new TrajectoryPlanner(defaultBotConstants);

		var netHeight = rules.Rules.GetNetHeight(aimDirection, strokeContact.StrokePoint) + (2 * ball.RadiusInFlight); //arbitrary number, just needs to be small enough to fit the ball over the net, and be smaller than net height
		var maxTime = 2; //Arbitrary

		var minTimeToLand = trajectoryPlanner.CalculateMinTimeToLandToReachTarget(
				defaultBotConstants,
				new TrajectoryPlanner.InitialStateWithTarget(strokeContact.StrokePoint, targetPosition, 50f),
				netHeight);

		return Mathf.Lerp(Mathf.Max((targetPosition - strokeContact.StrokePoint).magnitude / 50f, minTimeToLand), maxTime, 1 - swipeNormalizedSpeed);
	}

	/// <summary>
	/// A server's power comes from its serve attributes. A rallying bot's power comes from
	/// GetRallyPower, which gets the bot's position, the ticks to contact times the scaled step,
	/// the time to the incoming trajectory's first bounce, and the ball's start and contact points.
	/// </summary>
	private TrajectoryMath.WorldConstants GetNotDumpedStrokeConstants(GameEntity ballEntity, GameEntity botEntity, Vector3 terminalVelocity)
	{
		TrajectoryMath.WorldConstants constants = new TrajectoryMath.WorldConstants(
			1f,
			-9.8f,
			terminalVelocity);
		
		if (botEntity.hasServer)
		{
			constants.Power = botEntity.gameplayAttributes.CharacterAttributes.ServeAttributes.Power;
		}
		else
		{
			constants.Power = StrokeUtil.GetRallyPower(
				botEntity.position.Position,
				ballEntity.strokeContact.TicksFromInitialPosition * _gameContext.timeScale.scaledFixedDeltaTime,
				ballEntity.flightState.Trajectory().TimeTillNthBounce(1),
				ballEntity.flightState.InitialPosition,
				ballEntity.strokeContact.StrokePoint,
				botEntity.gameplayAttributes);
		}

		return constants;
	}
}
