/*
 * Finds where and when a player should receive an incoming ball and returns it as FreezeData.
 * Candidate contact points are sampled along the ball's trajectory, from the net crossing to the
 * first bounce and from the first bounce to the second. A simulated copy of the player supplies
 * the position and speed from which each candidate is reached. Candidates are scored by stroke
 * quality, net angle and distance from the last input, and the best reachable one is kept. If none
 * is reachable, a tick-by-tick simulation looks for an actual contact. Trajectory times are
 * parametric and become seconds after division by the ball's Constants.Power.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

public partial class ReceiveStrategy
{
    /// <summary>
    /// Bounce indices passed to TimeTillNthBounce. Volley samples end at the first bounce, and
    /// bounced samples run from the first bounce to the second.
    /// </summary>
    private const int FirstBounce = 1;
    private const int SecondBounce = 2;
    /// <summary>
    /// Number of volley samples per trajectory. Bounced samples use twice this count.
    /// </summary>
    private const int Iterations = 10;
    /// <summary>
    /// Sentinel for "not reachable" or "not scored". It is the default FreezeData.TimeSurplus, the
    /// despair candidate's TimeSurplus, and both adjustments of a simulated contact.
    /// </summary>
    private const float NegativeValue = -1f;
    /// <summary>
    /// Reach step as a fraction of the range from base reach to maximum reach. Its inverse, 10, is
    /// the number of steps sampled above the base reach before handicap trimming.
    /// </summary>
    private const float OptimumReachSpaceResolution = 0.1f;

    /// <summary>
    /// Gives the player's maximum reach for a given handicap time. It is used both to discard balls
    /// that are too high and to limit the sampled reaches.
    /// </summary>
    private IMaxReachWrapper _maxReachWrapper;
    /// <summary>
    /// Always 1 here. It is passed to every TennisContexts built for a simulation and to
    /// SolveCharacterBallIntersection.
    /// </summary>
    private readonly float _timeScaleFactor;
    /// <summary>
    /// Seconds per simulation tick. Times in seconds are divided by it to get tick counts.
    /// </summary>
    private readonly float _unscaledFixedDeltaTime;

    /// <summary>
    /// The delta time must be non-zero, because every seconds-to-ticks conversion divides by it.
    /// </summary>
    public ReceiveStrategy(IMaxReachWrapper maxReachWrapper, float unscaledFixedDeltaTime)
    {
        _maxReachWrapper = maxReachWrapper;
        _timeScaleFactor = 1;
        _unscaledFixedDeltaTime = unscaledFixedDeltaTime;
    }

    /// <summary>
    /// Used when the ball will not cross the net. Only ReceivePosition is set, so
    /// TicksTillStrokeContact stays -1 and the result reports isValid() == false.
    /// </summary>
    public FreezeData GetFreezeDataWhenDoesNotCrossNet(GameEntity playerEntity, GameEntity ballEntity)
    {
        var trajectory = ballEntity.flightState.Trajectory();
        var firstBounceTime = trajectory.TimeTillNthBounce(FirstBounce);
        var ballBounceSpot = trajectory.PositionAtTime(firstBounceTime);
        var playerPosition = playerEntity.position.Position;
        // Steps one unit from the player toward the first bounce spot. For a player at (0,0,0) and
        // a bounce at (0,0,5), this gives (0,0,1). If the player stands exactly on the spot, the
        // normalized vector is zero and the player's own position is returned.
        var receivePosition = playerPosition + (ballBounceSpot - playerPosition).normalized;

        return new FreezeData
        {
            ReceivePosition = receivePosition
        };
    }

    /// <summary>
    /// Main path for an ordinary return. It first tries scoring, and if no scored candidate is
    /// reachable it falls back to simulating contact.
    /// </summary>
    public FreezeData GetFreezeDataWithoutLet(GameEntity playerEntity, GameEntity ballEntity, GameStateEntity walkAreaEntity, GameplayConfig config)
    {
        // Ticks during which the player is locked by recover or response time. They are rounded
        // here, while GetFreezingTickByIteration floors the same time.
        var timeTillStartReceiving = Mathf.RoundToInt(GetTimeUnableToReceive(playerEntity) / _unscaledFixedDeltaTime);
        var targetPosition = playerEntity.position.Position;
        // A player who is already moving starts the preview run toward their movement target
        // instead of where they stand.
        if (playerEntity.hasMovement)
        {
            targetPosition = playerEntity.movement.TargetPosition;
        }

        var planeBasis = ballEntity.flightState.Trajectory().Plane(0);
        FreezeData closestFreezing = GetFreezeByReceivePosition(playerEntity, walkAreaEntity, ballEntity.flightState, config,
            timeTillStartReceiving, planeBasis, targetPosition);

        // isValid fails when no candidate had a non-negative time surplus. ReceivePosition then
        // holds the highest-chance position, which seeds the simulated fallback.
        if (!closestFreezing.isValid())
        {
            closestFreezing = GetFreezeOnClosestReceivePosition(playerEntity, ballEntity, walkAreaEntity, config, closestFreezing.ReceivePosition, 0f);
        }

        return closestFreezing;
    }

    /// <summary>
    /// Handles a ball that touches the net. The no-net receive position is computed first, then the
    /// player is re-planned from that spot for the part of the flight after the net crossing.
    /// </summary>
    public LetFreezeData GetFreezeDataWithLet(GameEntity playerEntity, GameEntity ballEntity, GameStateEntity walkAreaEntity, GameplayConfig config)
    {
        // Run with the net height set to zero, so this is the plan the player would follow before
        // the let is noticed.
        FreezeData freezeWithoutLet = GetFreezeDataIgnoringNet(playerEntity, ballEntity, walkAreaEntity, config);
        
        var trajectory = ballEntity.flightState.Trajectory();
        // Net crossing converted to seconds. It is also returned as TimeTillLetReaction.
        float crossNetTime = trajectory.CrossNetTime() / ballEntity.flightState.Constants.Power;
        float timeUnableToReceive = GetTimeUnableToReceive(playerEntity);
        // The player cannot react to the let before the crossing or while still locked, so the
        // later of the two times sets the preview simulation's length. For example, a crossing at
        // 0.6 s, a lock of 0.4 s and a 0.02 s tick give 30 ticks.
        int ticksUntilLetContact =
            Mathf.RoundToInt(Mathf.Max(crossNetTime, timeUnableToReceive) / _unscaledFixedDeltaTime);

        // The basis is taken just after the net crossing rather than at the start of the flight.
        var planeBasis = trajectory.Plane(trajectory.CrossNetTime() + _unscaledFixedDeltaTime);
        // The simulated player heads toward the no-net receive spot during the ticks before
        // reacting.
        var receivePositionPreview = freezeWithoutLet.ReceivePosition;
        FreezeData freezeDataWithLet = GetFreezeByReceivePosition(playerEntity, walkAreaEntity, 
            ballEntity.flightState, config, ticksUntilLetContact, 
            planeBasis, receivePositionPreview);
        
        if (!freezeDataWithLet.isValid())
        {
            freezeDataWithLet = GetFreezeOnClosestReceivePosition(playerEntity, ballEntity, walkAreaEntity, config, freezeDataWithLet.ReceivePosition, 0f);
        }

        // The no-net receive position is kept as BeforeLetReceivePosition. All other values come
        // from the after-let plan.
        return new LetFreezeData(freezeDataWithLet.TicksTillStrokeContact, crossNetTime, freezeWithoutLet.ReceivePosition, freezeDataWithLet.ReceivePosition, freezeDataWithLet.StrokePoint, freezeDataWithLet.ScoreVariables, freezeDataWithLet.AdjustedScore, freezeDataWithLet.TimeSurplus);
    }
    
    /// <summary>
    /// Temporarily rewrites the ball's flight state with NetHeight 0, computes a plan, then writes
    /// the saved copy back. The restore must follow the call, or the live ball would keep a zero
    /// net height.
    /// </summary>
    private FreezeData GetFreezeDataIgnoringNet(GameEntity playerEntity, GameEntity ballEntity, GameStateEntity walkAreaEntity, GameplayConfig config)
    {
        FlightStateComponent copiedFlightState = ballEntity.flightState.Copy();
        ballEntity.ReplaceFlightState(
            ballEntity.flightState.InitialPosition,
            ballEntity.flightState.InitialVelocity,
            ballEntity.flightState.Restitution,
            ballEntity.flightState.Constants,
            ballEntity.flightState.RadiusInFlight,
            0f,
            ballEntity.flightState.Trajectory1,
            ballEntity.flightState.Trajectory1.IsLet(),
            ballEntity.flightState.Trajectory1.CrossNet());

        // This reads the modified flight state through ballEntity, so it sees the zero net height.
        FreezeData freezeWithoutLet = GetFreezeDataWithoutLet(playerEntity, ballEntity, walkAreaEntity, config);

        ballEntity.ReplaceFlightState(
            copiedFlightState.InitialPosition,
            copiedFlightState.InitialVelocity,
            copiedFlightState.Restitution,
            copiedFlightState.Constants,
            copiedFlightState.RadiusInFlight,
            copiedFlightState.NetHeight,
            copiedFlightState.Trajectory1,
            copiedFlightState.Trajectory1.IsLet(),
            copiedFlightState.Trajectory1.CrossNet());

        return freezeWithoutLet;
    }

    /// <summary>
    /// Fallback when scoring finds nothing reachable. It simulates up to the tick of the second
    /// bounce. For example, a second bounce at parametric time 3, power 1.5 and a 0.02 s tick give
    /// ceil(2 / 0.02) = 100 ticks.
    /// </summary>
    private FreezeData GetFreezeOnClosestReceivePosition(GameEntity playerEntity, GameEntity ballEntity, GameStateEntity walkAreaEntity, GameplayConfig config, Vector3 receivePosition, float timeSurplus)
    {
        var ticksTillStartReceiving = Mathf.CeilToInt(ballEntity.flightState.Trajectory().TimeTillNthBounce(SecondBounce) / ballEntity.flightState.Constants.Power / _unscaledFixedDeltaTime);
        return GetFreezingTickByIteration(ticksTillStartReceiving, playerEntity, ballEntity, walkAreaEntity, config, receivePosition, timeSurplus);
    }
    
    /// <summary>
    /// Turns the best ScoreData into FreezeData. Contact tick, stroke point and scores are filled
    /// only when the chosen candidate is reachable. Otherwise the result stays invalid but still
    /// carries a receive position.
    /// </summary>
    private FreezeData GetFreezeByReceivePosition(GameEntity playerEntity, GameStateEntity walkAreaEntity, FlightStateComponent flightState, GameplayConfig config, int ticksTillCanStartGoingToReceive, TrajectoryMath.PlaneBasis planeBasis, Vector3 receivePositionPreview)
    {
        FreezeData freeze = new FreezeData();
        
        ScoreData highestChancePositionScoreData = PickScoreData(playerEntity, walkAreaEntity, flightState, config, ticksTillCanStartGoingToReceive, planeBasis, receivePositionPreview);
        if (highestChancePositionScoreData.TimeSurplus >= 0)
        {
            // Parametric contact time converted to ticks. For example, 3 / 1.5 / 0.02 gives 100.
            freeze.TicksTillStrokeContact = Mathf.RoundToInt(highestChancePositionScoreData.BallPositionData.ParametricTime / flightState.Constants.Power / _unscaledFixedDeltaTime);
            freeze.StrokePoint = highestChancePositionScoreData.BallPositionData.BallPosition;
            freeze.ScoreVariables = highestChancePositionScoreData.ScoreVariables;
            freeze.AdjustedScore = highestChancePositionScoreData.AdjustedScore;
            freeze.TimeSurplus = highestChancePositionScoreData.TimeSurplus;
        }
        // Set even when unreachable, so callers can pass it on to
        // GetFreezeOnClosestReceivePosition.
        freeze.ReceivePosition = highestChancePositionScoreData.CharacterReceivePosition;
        
        return freeze;
    }
    
    /// <summary>
    /// Advances copies of the player and ball tick by tick, with the player walking toward
    /// receivePosition, and stops at the first tick where the two intersect. With no contact within
    /// the given ticks, the result stays invalid and keeps the clamped receivePosition.
    /// </summary>
    private FreezeData GetFreezingTickByIteration(int ticks, GameEntity playerEntity, GameEntity ballEntity, GameStateEntity walkAreaEntity, GameplayConfig config, Vector3 receivePosition, float timeSurplus)
    {
        // The systems run on copies in their own TennisContexts, which is reset before returning.
        var contexts = new TennisContexts(_timeScaleFactor);
        var simulatedPlayer = contexts.game.CreateEntity();
        playerEntity.CopyTo(simulatedPlayer);
        simulatedPlayer.isClockable = true;
        
        var simulatedBall = contexts.game.CreateEntity();
        ballEntity.CopyTo(simulatedBall);
        simulatedBall.isClockable = true;
        // Restarting the copied ball at parametric time 0 makes the tick counter measure from the
        // start of the flight, matching how the tick limit was derived.
        simulatedBall.ball.ParametricTime = 0f;
        
        var systemsList = new SimulationSystems(config, contexts);
        FreezeData freeze = new FreezeData();
        freeze.ReceivePosition = receivePosition;
        
        simulatedPlayer.AddBallReception(receivePosition);
        // Ticks while the player is locked. Contact is not tested during them, though the player
        // still moves.
        var ticksTillStartReceiving = Mathf.FloorToInt(GetTimeUnableToReceive(playerEntity) / _unscaledFixedDeltaTime);
        for (var tick = 1; tick <= ticksTillStartReceiving; tick++)
        {
            systemsList.Cleanup();
            systemsList.Execute();
        }

        for(var tick = ticksTillStartReceiving + 1; tick <= ticks; tick++)
        {
            int ticksTillContact = 0;
            systemsList.Cleanup();
            systemsList.Execute();

            // A contact found ahead of the current tick reports the extra ticks through
            // ticksTillContact. They are added to the tick count below.
            var strokeContactComponent = FreezeUtil.SolveCharacterBallIntersection(_timeScaleFactor, simulatedBall, simulatedPlayer.position.Position, simulatedPlayer.gameplayAttributes, ref ticksTillContact);
            if (strokeContactComponent != null)
            {
                freeze.ReceivePosition = simulatedPlayer.position.Position;
                freeze.TicksTillStrokeContact = tick + ticksTillContact;
                freeze.StrokePoint = strokeContactComponent.StrokePoint;
                freeze.ScoreVariables = strokeContactComponent.ScoreVariables;
                // Marks a contact found by simulation rather than by scoring.
                freeze.AdjustedScore = new AdjustedScoreData(NegativeValue, NegativeValue);
                freeze.TimeSurplus = timeSurplus;
                break;
            }
        }

        // Keeps the receive position inside the walk-area rect, with rect x/width bounding world x
        // and rect y/height bounding world z. For a rect at x = -4 with width 8, an x of 5.2
        // becomes 4.
        var receivePositionX = Mathf.Clamp(freeze.ReceivePosition.x, walkAreaEntity.rect.Value.x,
            walkAreaEntity.rect.Value.x + walkAreaEntity.rect.Value.width);
        var receivePositionY = freeze.ReceivePosition.y;
        var receivePositionZ = Mathf.Clamp(freeze.ReceivePosition.z, walkAreaEntity.rect.Value.y,
            walkAreaEntity.rect.Value.y + walkAreaEntity.rect.Value.height);
        freeze.ReceivePosition = new Vector3(receivePositionX, receivePositionY, receivePositionZ);

        // Clears the reactive systems before the contexts are reset, so nothing is left from this
        // throwaway simulation.
        systemsList.ClearReactiveSystems();
        contexts.Reset();
        return freeze;
    }

    /// <summary>
    /// Builds every candidate, discards bad ones and chooses the best. The order matters: too-high
    /// samples go first, smash-height samples are scored as smashes and then removed so they are
    /// not scored again as forehand or backhand, and NaN and out-of-area receive spots are removed
    /// last.
    /// </summary>
    private ScoreData PickScoreData(GameEntity playerEntity, GameStateEntity walkAreaEntity, FlightStateComponent flightState, GameplayConfig config, int ticksTillCanStartGoingToReceive, TrajectoryMath.PlaneBasis planeBasis, Vector3 receivePositionPreview)
    {
        var attributes = playerEntity.gameplayAttributes;
        List<BallPositionData> volleyBallPositions = GetVolleyBallPositions(flightState, GetTimeUnableToReceive(playerEntity), planeBasis);
        List<BallPositionData> bouncedBallPositions = GetBouncedBallPositions(flightState, GetTimeUnableToReceive(playerEntity), planeBasis);
        // Where the player will be, and how fast they move, when the lock ends. All time surpluses
        // and handicap times are measured from this state.
        var playerStartState = GetPlayerReceiveStartState(playerEntity, config, ticksTillCanStartGoingToReceive, receivePositionPreview);

        RemoveVeryHighBallPositions(volleyBallPositions, attributes, flightState, playerStartState);
        RemoveVeryHighBallPositions(bouncedBallPositions, attributes, flightState, playerStartState);

        List<ScoreData> scoreData = new List<ScoreData>(2 * (volleyBallPositions.Count + bouncedBallPositions.Count));
        FindReceiveSmashPositions(scoreData, flightState, playerEntity, volleyBallPositions, playerStartState);
        FindReceiveSmashPositions(scoreData, flightState, playerEntity, bouncedBallPositions, playerStartState);
        RemoveBallSmashPositions(playerEntity, volleyBallPositions);
        RemoveBallSmashPositions(playerEntity, bouncedBallPositions);
        
        FindFrontAndBackhandPositions(scoreData, flightState, playerEntity, volleyBallPositions, playerStartState);
        FindFrontAndBackhandPositions(scoreData, flightState, playerEntity, bouncedBallPositions, playerStartState);

        RemoveNaNPositions(scoreData);
        RemoveOutOfBoundPositions(walkAreaEntity, scoreData);

        // With nothing left, a single despair candidate is used. Its negative surplus always sends
        // it through GetHighestChancePosition below.
        if (scoreData.Count == 0)
        {
            scoreData.Add(GetDespairReceivePosition(flightState, playerStartState.Position));
        }

        // A candidate replaces the current best if it is reachable and scores at least as high, or
        // if it is reachable and the current best is not. For example, with scores 5 (surplus
        // -0.2), 3 (0.1) and 4 (0.3), the choice goes to 3 and then to 4. Ties favour the later
        // candidate. If none is reachable, scoreData[0] remains.
        var highestChancePositionScoreData = scoreData[0];
        for (int i = 0; i < scoreData.Count; i++)
        {
            if (highestChancePositionScoreData.Score <= scoreData[i].Score
                && scoreData[i].TimeSurplus >= 0 ||
                highestChancePositionScoreData.TimeSurplus < 0 && scoreData[i].TimeSurplus >= 0)
            {
                highestChancePositionScoreData = scoreData[i];
            }
        }

        // No reachable candidate, so only the receive spot is replaced. It becomes the sampled
        // ball position the player gets closest to reaching in time, using the lists already
        // stripped of too-high and smash-height samples.
        if (highestChancePositionScoreData.TimeSurplus < 0)
        {
            volleyBallPositions.AddRange(bouncedBallPositions);
            highestChancePositionScoreData.CharacterReceivePosition = GetHighestChancePosition(flightState.Constants.Power, volleyBallPositions, playerStartState);
        }

        return highestChancePositionScoreData;
    }

    /// <summary>
    /// Chooses the ground-projected ball sample with the largest value of ball arrival time minus
    /// walking time. For example, a ball arriving in 1.0 s at a spot 6 m away, at 5 m/s, scores
    /// -0.2. Ties go to the later sample, and an empty list returns the start position.
    /// </summary>
    private Vector3 GetHighestChancePosition(float ballPower, List<BallPositionData> positions, PlayerStartReceiveState playerStartState)
    {
        float maxPlayerChanceToReachPosition = float.MinValue;
        Vector3 highestChancePosition = playerStartState.Position;
        foreach (var posData in positions)
        {
            float ballTimeAtStrokePosition = posData.ParametricTime / ballPower;
            Vector3 receivePosition = posData.BallPosition;
            receivePosition.y = 0;
            
            float timePlayerTakesToReachPosition = ((receivePosition - playerStartState.Position).magnitude / playerStartState.Speed); 
            float playerChanceToReachPosition = ballTimeAtStrokePosition - timePlayerTakesToReachPosition; 
            if (maxPlayerChanceToReachPosition <= playerChanceToReachPosition)
            {
                maxPlayerChanceToReachPosition = playerChanceToReachPosition;
                highestChancePosition = receivePosition;
            }
        }

        return highestChancePosition;
    }
    
    /// <summary>
    /// Simulates a copy of the player walking toward receivePosition for the given ticks, then
    /// records the resulting position and speed. TimeUnableToReceive is the simulated duration, for
    /// example 30 ticks × 0.02 s = 0.6 s.
    /// </summary>
    private PlayerStartReceiveState GetPlayerReceiveStartState(GameEntity playerEntity, GameplayConfig config, int ticks, Vector3 receivePosition)
    {
        var contexts = new TennisContexts(_timeScaleFactor);
        var simulatedPlayer = contexts.game.CreateEntity();
        playerEntity.CopyTo(simulatedPlayer);
        simulatedPlayer.isClockable = true;
        
        var systemsList = new SimulationSystems(config, contexts);
        simulatedPlayer.AddBallReception(receivePosition);
        
        for (var tick = 1; tick <= ticks; tick++)
        {
            systemsList.Cleanup();
            systemsList.Execute();
        }
        
        var playerStartState = new PlayerStartReceiveState();
        playerStartState.Position = simulatedPlayer.position.Position;
        playerStartState.Speed = simulatedPlayer.speed.Value;
        playerStartState.TimeUnableToReceive = ticks * _unscaledFixedDeltaTime;

        systemsList.ClearReactiveSystems();
        contexts.Reset();
        return playerStartState;
    }

    /// <summary>
    /// The player is locked for the longer of the remaining recover and response times. Either time
    /// counts as 0 when its component is absent.
    /// </summary>
    private float GetTimeUnableToReceive(GameEntity playerEntity)
    {
        float timeLeftToRecover = 0f;
        if (playerEntity.hasRecoverTime)
        {
            timeLeftToRecover = playerEntity.recoverTime.TimeLeft;
        }

        float timeLeftToRespond = 0f;
        if (playerEntity.hasResponseTime)
        {
            timeLeftToRespond = playerEntity.responseTime.TimeLeft;
        }

        return Mathf.Max(timeLeftToRecover, timeLeftToRespond);
    }

    /// <summary>
    /// Samples the ball between the net crossing, or the end of the lock if later, and the first
    /// bounce. The interval is split into 11 steps and only the 10 interior points are kept. For
    /// example, a crossing at 1.0 and a bounce at 2.1 give points at 1.1 through 2.0.
    /// </summary>
    private List<BallPositionData> GetVolleyBallPositions(FlightStateComponent flightState, float timeTillStartReceiving, TrajectoryMath.PlaneBasis basis)
    {
        var trajectory = flightState.Trajectory();
        var basisArbitraryAxis = Vector3.right; //independent of basis for now

        // The lock time converted to parametric trajectory time by multiplying by Power.
        float ticksUntilStartReceiving = (flightState.Constants.Power * timeTillStartReceiving);
        float ballStartTime = Mathf.Max(ticksUntilStartReceiving, trajectory.CrossNetTime());
        float ballSecondBouncingTime = Mathf.Max(ticksUntilStartReceiving, trajectory.TimeTillNthBounce(FirstBounce));
        const int iterationCount = Iterations + 1;
        float stepDurationInSeconds = (ballSecondBouncingTime - ballStartTime) / iterationCount;

        var volleyPositions = new List<BallPositionData>(Iterations);
        // If the lock lasts past the first bounce, both ends equal the lock time and no volley
        // samples are made.
        if (ballStartTime != ballSecondBouncingTime)
        {
            for (int i = 1; i <= Iterations; i++)
            {
                var ballPositionData = new BallPositionData();
                ballPositionData.ParametricTime = ballStartTime + i * stepDurationInSeconds;
                ballPositionData.BallPosition = trajectory.PositionAtTime(ballPositionData.ParametricTime);
                ballPositionData.BallVelocity = trajectory.VelocityAtTime(ballPositionData.ParametricTime);
                ballPositionData.IsVolley = true;
                ballPositionData.rAxis = basisArbitraryAxis;
                // Every sample carries its elevation angle above the top of the net, which is used
                // later by the angle adjustment.
                ballPositionData.PositioningAngleWithNet = GetPositioningAngleWithNetAngle(ballPositionData.BallPosition, Vector3.up * flightState.NetHeight);

                volleyPositions.Add(ballPositionData);
            }
        }

        return volleyPositions;
    }
    
    /// <summary>
    /// Samples 20 points strictly between the first bounce, or the end of the lock if later, and
    /// the second bounce. For example, bounces at 2.0 and 4.1 give a duration of 2.1, a step of 0.1
    /// and points at 2.1 through 4.0.
    /// </summary>
    private List<BallPositionData> GetBouncedBallPositions(FlightStateComponent flightState, float timeTillStartReceiving, TrajectoryMath.PlaneBasis basis)
    {
        var trajectory = flightState.Trajectory();
        var basisArbitraryAxis = Vector3.right; //independent of basis for now
        
        float ticksUntilStartReceiving = (flightState.Constants.Power * timeTillStartReceiving);
        float ballStartBouncingTime = Mathf.Max(ticksUntilStartReceiving, trajectory.TimeTillNthBounce(FirstBounce));
        // This value is a duration measured from the start time, not an absolute time.
        float ballEndBouncingTime = Mathf.Max(ticksUntilStartReceiving, trajectory.TimeTillNthBounce(SecondBounce)) - ballStartBouncingTime;
        int iterationCount = Iterations * 2 + 1;
        float stepDurationInSeconds = ballEndBouncingTime / iterationCount;

        var bounceContactPositions = new List<BallPositionData>(Iterations * 2);
        if (ballStartBouncingTime != ballEndBouncingTime)
        {
            for (int i = 1; i <= Iterations * 2; i++)
            {
                var ballPositionData = new BallPositionData();
                float t = i * stepDurationInSeconds;
                
                ballPositionData.ParametricTime = ballStartBouncingTime + t;
                ballPositionData.BallPosition = trajectory.PositionAtTime(ballStartBouncingTime + t);
                ballPositionData.BallVelocity = trajectory.VelocityAtTime(ballStartBouncingTime + t);
                ballPositionData.IsVolley = false;
                ballPositionData.rAxis = basisArbitraryAxis;
                ballPositionData.PositioningAngleWithNet = GetPositioningAngleWithNetAngle(ballPositionData.BallPosition, Vector3.up * flightState.NetHeight);
                
                bounceContactPositions.Add(ballPositionData);
            }
        }
        
        return bounceContactPositions;
    }
    
    /// <summary>
    /// Drops samples whose height above the reach center exceeds the reach still available at that
    /// sample's handicap time. The list is walked backwards so that RemoveAt does not skip
    /// elements.
    /// </summary>
    private void RemoveVeryHighBallPositions(List<BallPositionData> ballPositionData, GameplayAttributesComponent attributes, FlightStateComponent flightState, PlayerStartReceiveState playerStartState)
    {
        for (var posNumber = ballPositionData.Count - 1; posNumber >= 0; --posNumber)
        {
            var handicapTime = GetHandicapTime(ballPositionData[posNumber].ParametricTime, flightState.Constants.Power, playerStartState);
            var receiveHeight = _maxReachWrapper.MaxReach(attributes, handicapTime);
            var centerHeight = CharacterUtil.CharacterReachCenterHeight(attributes);
            if (ballPositionData[posNumber].BallPosition.y - centerHeight > receiveHeight)
            {
                ballPositionData.RemoveAt(posNumber);
            }
        }
    }
    
    /// <summary>
    /// Only x is checked. A NaN there marks an unusable receive spot.
    /// </summary>
    private void RemoveNaNPositions(List<ScoreData> scoreData)
    {
        for(var posNumber = scoreData.Count - 1; posNumber >= 0; --posNumber)
        {
            if (float.IsNaN(scoreData[posNumber].CharacterReceivePosition.x))
            {
                scoreData.RemoveAt(posNumber);
            }
        }
    }
    
    /// <summary>
    /// Removes candidates whose ground receive spot, projected with To2d, lies outside the
    /// walk-area rect.
    /// </summary>
    private void RemoveOutOfBoundPositions(GameStateEntity walkAreaEntity, List<ScoreData> scoreData)
    {
        for(var posNumber = scoreData.Count - 1; posNumber >= 0; --posNumber)
        {
            if (!walkAreaEntity.rect.Value.Contains(scoreData[posNumber].CharacterReceivePosition.To2d()))
            {
                scoreData.RemoveAt(posNumber);
            }
        }
    }

    /// <summary>
    /// For samples at smash height, the player stands directly under the ball. The stroke distance
    /// is the ball's height above the reach center, and forehand accuracy is used.
    /// </summary>
    private void FindReceiveSmashPositions(List<ScoreData> scoreData, FlightStateComponent flightState, GameEntity playerEntity, List<BallPositionData> ballPositionData, PlayerStartReceiveState playerStartState)
    {
        var attributes = playerEntity.gameplayAttributes;
        float centerHeight = CharacterUtil.CharacterReachCenterHeight(attributes);
        for (int posNumber = 0; posNumber < ballPositionData.Count; posNumber++)
        {
            Vector3 ballPosition = ballPositionData[posNumber].BallPosition;
            float currentReachForPosition = ballPosition.y - centerHeight;
            if (CharacterUtil.HasSmashHeight(ballPosition.y, attributes.Reach, centerHeight))
            {
                var scoreVariables = new BallScoreCalculator.ScoreVariables();
                scoreVariables.BallHeight = ballPosition.y;
                scoreVariables.BallSpeedAtStrokePosition = flightState.Constants.Power * ballPositionData[posNumber].BallVelocity.To2d().magnitude;
                scoreVariables.StrokeDistance = currentReachForPosition;
                scoreVariables.HandicapTime = GetHandicapTime(ballPositionData[posNumber].ParametricTime, flightState.Constants.Power, playerStartState);
                
                var scoreDataElement = new ScoreData(ballPositionData[posNumber], scoreVariables);
                scoreDataElement.CharacterReceivePosition = new Vector3(ballPosition.x, 0, ballPosition.z);
                scoreDataElement.TimeSurplus = GetTimeSurplus(ballPositionData[posNumber].ParametricTime, flightState.Constants.Power, playerStartState, scoreDataElement.CharacterReceivePosition);

                var ballAngleAdjustedReceiveScore = GetBallAngleAdjustedScore(attributes.BallScoreAttributes,
                    ballPositionData[posNumber].PositioningAngleWithNet);
                var inputPositionAdjustedScore = GetInputPositionAdjustedScore(attributes.BallScoreAttributes, 
                    GetInputWeightToGivenPosition(playerEntity.player.LastInputPosition, playerEntity.position.Position,
                        scoreDataElement.CharacterReceivePosition), Mathf.Abs(scoreDataElement.CharacterReceivePosition.x));
                var rawScore = GetRawScore(attributes.BallScoreCurves, scoreVariables, attributes.CharacterAttributes.ForehandAttributes.Accuracy);
                // A candidate's total score is the net-angle term plus the input-distance penalty
                // plus the shot score from the scoring curves. The two adjustments are also kept
                // separately in AdjustedScore.
                scoreDataElement.Score = ballAngleAdjustedReceiveScore + inputPositionAdjustedScore + rawScore;
                scoreDataElement.AdjustedScore = new AdjustedScoreData(ballAngleAdjustedReceiveScore, inputPositionAdjustedScore);
                
                scoreData.Add(scoreDataElement);
            }
        }
    }
    
    /// <summary>
    /// Smash samples are already scored by FindReceiveSmashPositions, so they are removed before
    /// the forehand/backhand pass.
    /// </summary>
    private void RemoveBallSmashPositions(GameEntity playerEntity, List<BallPositionData> ballPositionData)
    {
        var attributes = playerEntity.gameplayAttributes;
        float centerHeight = CharacterUtil.CharacterReachCenterHeight(attributes);
        for (var posNumber = ballPositionData.Count - 1; posNumber >= 0; --posNumber)
        {
            if (CharacterUtil.HasSmashHeight(ballPositionData[posNumber].BallPosition.y, attributes.Reach ,centerHeight))
            {
                ballPositionData.RemoveAt(posNumber);
            }
        }
    }

    private void FindFrontAndBackhandPositions(List<ScoreData> scoreData, FlightStateComponent flightState, GameEntity playerEntity, List<BallPositionData> ballPositionData, PlayerStartReceiveState playerStartState)
    {
        for (int ballPosNumber = 0; ballPosNumber < ballPositionData.Count; ballPosNumber++)
        {
           FindFrontAndBackhandPositionsForGivenBallPosition(scoreData, flightState, playerEntity, ballPositionData[ballPosNumber], playerStartState);
        }
    }
    
    /// <summary>
    /// For each sampled reach r, the player's ground spot is found so that the reach center lies
    /// exactly r from the ball. That is a horizontal offset of sqrt(r² - h²) along rAxis on either
    /// side of the ball, where h is the height difference. For example, r = 1.0 and h = 0.6 give
    /// spots at ball.x ± 0.8.
    /// </summary>
    private void FindFrontAndBackhandPositionsForGivenBallPosition(List<ScoreData> scoreData, FlightStateComponent flightState, GameEntity playerEntity, BallPositionData ballPositionData, PlayerStartReceiveState playerStartState)
    {
        var attributes = playerEntity.gameplayAttributes;
        var handicapTime = GetHandicapTime(ballPositionData.ParametricTime, flightState.Constants.Power, playerStartState);
        var maxHandicappedReach = _maxReachWrapper.MaxReach(attributes, handicapTime);
        var maxReach = BallScoreCalculator.MaxReach(attributes, 1);
        
        float reach = attributes.Reach;
        float step = OptimumReachSpaceResolution;
        // One reach step is a tenth of the range from base reach to maximum reach. For example,
        // reach 1.0 and maxReach 2.0 give 0.1.
        float delta = step * (maxReach - reach);
        ReachLimits(reach, maxReach, maxHandicappedReach, step, delta, out var optimumReachInternalIterations, out var optimumReachExternalIterations);
        Vector3 centerPositionAtHeight = ballPositionData.BallPosition;

        float characterCenterHeight = CharacterUtil.CharacterReachCenterHeight(attributes);
        float heightDiff = characterCenterHeight - centerPositionAtHeight.y;
        for(int reachNumber = -optimumReachInternalIterations; reachNumber < optimumReachExternalIterations; reachNumber++)
        {
            float currentReach = reach + reachNumber * delta;
            bool isVolley = ballPositionData.IsVolley;
            
            float squared = (currentReach * currentReach - heightDiff * heightDiff);
            // A reach shorter than the height difference cannot touch the ball from any ground
            // spot.
            if (squared < 0) 
            { 
                continue;
            }
            
            var scoreVariables = new BallScoreCalculator.ScoreVariables();
            scoreVariables.BallHeight = centerPositionAtHeight.y;
            scoreVariables.BallSpeedAtStrokePosition = flightState.Constants.Power * ballPositionData.BallVelocity.To2d().magnitude;
            scoreVariables.StrokeDistance = currentReach;
            scoreVariables.HandicapTime = GetHandicapTime(ballPositionData.ParametricTime, flightState.Constants.Power, playerStartState);
            
            var ballAngleAdjustedReceiveScore = GetBallAngleAdjustedScore(attributes.BallScoreAttributes,
                ballPositionData.PositioningAngleWithNet);

            float receivePositionAlongVerticalAxis = Mathf.Sqrt(squared);
            var scoreDataFront = new ScoreData(ballPositionData, scoreVariables);
            // The two spots on either side of the ball are scored separately. Whether each is a
            // forehand is decided by IsUsingForehand, not by which side it lies on.
            scoreDataFront.CharacterReceivePosition = centerPositionAtHeight + ballPositionData.rAxis * receivePositionAlongVerticalAxis;
            scoreDataFront.CharacterReceivePosition.y = 0;
            scoreDataFront.TimeSurplus = GetTimeSurplus(ballPositionData.ParametricTime, flightState.Constants.Power, playerStartState, scoreDataFront.CharacterReceivePosition);
            var inputPositionAdjustedScoreFront = GetInputPositionAdjustedScore(attributes.BallScoreAttributes,
                GetInputWeightToGivenPosition(playerEntity.player.LastInputPosition, playerEntity.position.Position,
                    scoreDataFront.CharacterReceivePosition), Mathf.Abs(scoreDataFront.CharacterReceivePosition.x));
            var frontAccuracy = GetAccuracy(isVolley, CharacterUtil.IsUsingForehand(scoreDataFront.CharacterReceivePosition, centerPositionAtHeight, flightState.InitialVelocity, attributes.LeftHanded), attributes);
            var rawScoreFront = GetRawScore(attributes.BallScoreCurves, scoreVariables, frontAccuracy);
            scoreDataFront.Score = ballAngleAdjustedReceiveScore + inputPositionAdjustedScoreFront + rawScoreFront;
            scoreDataFront.AdjustedScore = new AdjustedScoreData(ballAngleAdjustedReceiveScore, inputPositionAdjustedScoreFront);
            
            ScoreData scoreDataBack = new ScoreData(ballPositionData, scoreVariables);
            scoreDataBack.CharacterReceivePosition = centerPositionAtHeight - ballPositionData.rAxis * receivePositionAlongVerticalAxis;
            scoreDataBack.CharacterReceivePosition.y = 0;
            scoreDataBack.TimeSurplus = GetTimeSurplus(ballPositionData.ParametricTime, flightState.Constants.Power, playerStartState, scoreDataBack.CharacterReceivePosition);
            var inputPositionAdjustedScoreBack = GetInputPositionAdjustedScore(attributes.BallScoreAttributes,
                GetInputWeightToGivenPosition(playerEntity.player.LastInputPosition, playerEntity.position.Position,
                    scoreDataBack.CharacterReceivePosition), Mathf.Abs(scoreDataBack.CharacterReceivePosition.x));
            var backAccuracy = GetAccuracy(isVolley, CharacterUtil.IsUsingForehand(scoreDataBack.CharacterReceivePosition, centerPositionAtHeight, flightState.InitialVelocity, attributes.LeftHanded), attributes);
            var rawScoreBack = GetRawScore(attributes.BallScoreCurves, scoreVariables, backAccuracy);
            scoreDataBack.Score =  ballAngleAdjustedReceiveScore + inputPositionAdjustedScoreBack + rawScoreBack;
            scoreDataBack.AdjustedScore = new AdjustedScoreData(ballAngleAdjustedReceiveScore, inputPositionAdjustedScoreBack);
            
            // Each usable reach adds two candidates, one on each side of the ball.
            scoreData.Add(scoreDataFront);
            scoreData.Add(scoreDataBack);
        }
    }
    
    /// <summary>
    /// Sets how many reach steps to sample below and above the base reach. The default is 2 below
    /// and 10 above, and steps the handicap removes from the top are moved to the bottom. For
    /// example, a step of 0.1, maxReach 2.0 and handicapped 1.75 move ceil(2.5) = 3 steps, giving 5
    /// below and 7 above, so reaches 0.5 through 1.6.
    /// </summary>
    private void ReachLimits(float reach, float maxReach, float maxHandicappedReach, float step, float delta, out int optimumReachInternalIterations, out int optimumReachExternalIterations)
    {
        optimumReachInternalIterations = 2;
        optimumReachExternalIterations = Mathf.RoundToInt(1 / step);
        int iterationsToSpend = Mathf.CeilToInt((maxReach - maxHandicappedReach) / delta);
        optimumReachInternalIterations += iterationsToSpend;
        optimumReachExternalIterations -= iterationsToSpend;

        // Keeps the lowest sampled reach from going below zero by lowering the count of steps
        // below the base reach.
        if (reach - optimumReachInternalIterations * delta < 0)
        {
            optimumReachInternalIterations = Mathf.FloorToInt(reach / delta);
        }
    }

    /// <summary>
    /// Volleys always use volley accuracy. Other strokes use forehand or backhand accuracy,
    /// depending on the side.
    /// </summary>
    private float GetAccuracy(bool isVolley, bool isForehand, GameplayAttributesComponent attributes)
    {
        var accuracy = 1f;
        if (isVolley)
        {
            accuracy = attributes.CharacterAttributes.VolleyAttributes.Accuracy;
        }
        else if (isForehand)
        {
            accuracy = attributes.CharacterAttributes.ForehandAttributes.Accuracy;
        }
        else
        {
            accuracy = attributes.CharacterAttributes.BackhandAttributes.Accuracy;
        }

        return accuracy;
    }

    /// <summary>
    /// Distance from the last input point to the candidate spot, which later becomes a penalty. It
    /// is 0 when the input is Vector3.zero or within 0.1 of the player, so no penalty applies in
    /// those cases.
    /// </summary>
    private float GetInputWeightToGivenPosition(Vector3 lastInputPosition, Vector3 playerPosition, Vector3 receivePosition)
    {
        float inputWeight = 0f;
        if (!lastInputPosition.Equals(Vector3.zero))
        {
            if ((lastInputPosition - playerPosition).magnitude > 0.1)
            {
                inputWeight = (lastInputPosition - receivePosition).magnitude;
            }
        }
        return inputWeight;
    }

    /// <summary>
    /// Elevation angle in degrees of the stroke point seen from the net top above the origin. A
    /// point 1 m above it and 1 m away on the ground gives 45°, and points below the net top give
    /// negative angles.
    /// </summary>
    private float GetPositioningAngleWithNetAngle(Vector3 strokePosition, Vector3 netPosition)
    {
        Vector3 netToReceivePosVector = strokePosition - netPosition; 
        Vector2 netToReceivePosProjectionOnGround = netToReceivePosVector.To2d(); 
        return Mathf.Rad2Deg * Mathf.Atan2(netToReceivePosVector.y, netToReceivePosProjectionOnGround.magnitude);
    }

    private float GetRawScore(GameplayAttributes.BallScoringCurves ballScoringCurves,
        BallScoreCalculator.ScoreVariables scoreVariables,
        float accuracy)
    {
        return BallScoreCalculator.ShotScore(ballScoringCurves, scoreVariables, accuracy);
    }

    /// <summary>
    /// A linear bonus or penalty proportional to the elevation angle above the net.
    /// </summary>
    private float GetBallAngleAdjustedScore(PhysicsAttributes.BallScoringAttributes ballScoring, float degreesNetToReceivePosition)
    {
        return ballScoring.ReceivingAngleScoreConstant * degreesNetToReceivePosition;
    }

    /// <summary>
    /// The penalty grows linearly with the input distance. It is 0 when
    /// GetInputWeightToGivenPosition returned 0.
    /// </summary>
    private float GetInputPositionAdjustedScore(PhysicsAttributes.BallScoringAttributes ballScoring, float inputReceiveDistance,
        float distanceToCenter)
    {
        return - inputReceiveDistance * ballScoring.ReceivingInputScoreConstant;
    }

    /// <summary>
    /// Seconds to spare, found as the ball's arrival time minus the lock time plus the walk time.
    /// For example, parametric time 3 at power 1.5 gives 2 s, and a lock of 0.4 s plus 4 m at 5 m/s
    /// gives 1.2 s, so the surplus is 0.8. Negative means unreachable.
    /// </summary>
    private float GetTimeSurplus(float ballParametricTime, float ballPower, PlayerStartReceiveState playerStartReceiveState,
        Vector3 characterReceivePosition)
    {
        var ballTime = ballParametricTime / ballPower;
        var playerTime = playerStartReceiveState.TimeUnableToReceive +
                         (characterReceivePosition - playerStartReceiveState.Position).magnitude /
                         playerStartReceiveState.Speed;
        return ballTime - playerTime;
    }

    /// <summary>
    /// Seconds between the end of the lock and the ball reaching the sample. Max reach is evaluated
    /// at this time.
    /// </summary>
    private float GetHandicapTime(float ballParametricTime, float ballPower, PlayerStartReceiveState playerStartReceiveState)
    {
        return ballParametricTime / ballPower - playerStartReceiveState.TimeUnableToReceive;
    }
    
    /// <summary>
    /// Last-resort candidate, set on the ground line through the two bounce spots at the player's
    /// depth z. If both bounces lie on the same side of the player in z, the midpoint of the two
    /// bounces is used instead.
    /// </summary>
    private ScoreData GetDespairReceivePosition(FlightStateComponent flightState, Vector3 playerPosition)
    {
        var trajectory = flightState.Trajectory();
        var firstBouncePos = trajectory.PositionAtTime(trajectory.TimeTillNthBounce(FirstBounce));
        var secondBouncePos = trajectory.PositionAtTime(trajectory.TimeTillNthBounce(SecondBounce));
        
        var ax = firstBouncePos.x;
        var az = firstBouncePos.z;
        var bx = secondBouncePos.x;
        var bz = secondBouncePos.z;
        // Solves the bounce-to-bounce line for x at the player's z. For example, bounces at
        // (1,·,2) and (3,·,6) with the player at z 4 give x = (6 - 6 + 8) / 4 = 2.
        var px = (ax * bz - az * bx - (ax - bx) * playerPosition.z) / (bz - az);
        var py = 0f;
        var pz = playerPosition.z;
        var scoreData = new ScoreData();
        Vector3 despairPos = new Vector3(px, py, pz);
        if ((firstBouncePos - playerPosition).z * (secondBouncePos - playerPosition).z > 0)
        {
            despairPos = 0.5f * (firstBouncePos + secondBouncePos);
        }

        scoreData.CharacterReceivePosition = despairPos;
        // A negative surplus makes PickScoreData replace this spot with GetHighestChancePosition.
        scoreData.TimeSurplus = NegativeValue;
        
        return scoreData;
    }

    public partial class ScoreData
    {
        // Stroke target position score
        public float Score;
        /// <summary>
        /// Seconds to spare when the player reaches this candidate. Only non-negative values are
        /// eligible to be chosen.
        /// </summary>
        public float TimeSurplus;
        /// <summary>
        /// The two adjustment terms that went into Score, kept apart from the shot score.
        /// </summary>
        public AdjustedScoreData AdjustedScore;

        // Ball data
        public readonly BallScoreCalculator.ScoreVariables ScoreVariables;
        
        /// <summary>
        /// Used for the despair candidate. It leaves the ball data unset, which is read only when
        /// TimeSurplus is non-negative, and that never happens for this candidate.
        /// </summary>
        public ScoreData()
        {
        }

        public ScoreData(BallPositionData ballPositionData, BallScoreCalculator.ScoreVariables scoreVariables)
        {
            BallPositionData = ballPositionData;
            ScoreVariables = scoreVariables;
        }
    }

    public class AdjustedScoreData
    {
        /// <summary>
        /// Net-angle term and input-distance term. Both are NegativeValue for a contact found by
        /// simulation.
        /// </summary>
        public float BallAngleAdjustment;
        public float InputPositionAdjustment;

        public AdjustedScoreData()
        {
        }

        public AdjustedScoreData(float ballAngleAdjustment, float inputPositionAdjustment)
        {
            BallAngleAdjustment = ballAngleAdjustment;
            InputPositionAdjustment = inputPositionAdjustment;
        }
    }

    public partial class FreezeData
    {
        /// <summary>
        /// -1 means no contact was planned, which is what isValid tests.
        /// </summary>
        public int TicksTillStrokeContact;
        public BallScoreCalculator.ScoreVariables ScoreVariables;
        public AdjustedScoreData AdjustedScore;
        public float TimeSurplus;

        public bool isValid()
        {
            return TicksTillStrokeContact >=0;
        }
        
        /// <summary>
        /// The defaults describe an invalid, unreachable plan: ticks -1 and a time surplus of
        /// NegativeValue.
        /// </summary>
        public FreezeData()
        {
            TicksTillStrokeContact = -1;
            ReceivePosition = Vector3.zero;
            StrokePoint = Vector3.zero;
            ScoreVariables = new BallScoreCalculator.ScoreVariables();
            AdjustedScore = new AdjustedScoreData();
            TimeSurplus = NegativeValue;
        }

        public FreezeData(int ticksTillStrokeContact, Vector3 receivePosition, Vector3 strokePoint,
            BallScoreCalculator.ScoreVariables scoreVariables, AdjustedScoreData adjustedScore, float timeSurplus)
        {
            TicksTillStrokeContact = ticksTillStrokeContact;
            ReceivePosition = receivePosition;
            StrokePoint = strokePoint;
            ScoreVariables = scoreVariables;
            AdjustedScore = adjustedScore;
            TimeSurplus = timeSurplus;
        }
    }

    public partial class LetFreezeData : FreezeData
    {
        /// <summary>
        /// Seconds until the ball crosses the net, taken from the trajectory's net crossing divided
        /// by Power.
        /// </summary>
        public float TimeTillLetReaction;

        /// <summary>
        /// BeforeLetReceivePosition is where the player would have gone without the net contact.
        /// The base values describe the after-let plan.
        /// </summary>
        public LetFreezeData(int ticksTillStrokeContact, float timeTillLetReaction, Vector3 beforeLetReceivePosition, Vector3 receivePosition, Vector3 strokePoint, BallScoreCalculator.ScoreVariables scoreVariables, AdjustedScoreData adjustedScore, float timeSurplus) : base(ticksTillStrokeContact, receivePosition, strokePoint, scoreVariables, adjustedScore, timeSurplus)
        {
            TimeTillLetReaction = timeTillLetReaction;
            BeforeLetReceivePosition = beforeLetReceivePosition;
        }
    }
}
