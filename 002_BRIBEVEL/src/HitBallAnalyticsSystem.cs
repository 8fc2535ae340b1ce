/*
 * Reports analytics for strokes made by the local player. For each ball with a stroke contact,
 * each stroke input and the local player entity that owns the input, it rebuilds the outgoing
 * trajectory from the stroke point and initial velocity. It then checks whether the ball lands
 * inside the stroker's bounds, using constants from GetNotDumpedStrokeConstants and the test in
 * BallWillLandInBounds. One event is sent per matching ball, input, player and game-state
 * combination: a tutorial event in onboarding matches, otherwise a serve or a hit event.
 */
using Entitas;
using UnityEngine;

public class HitBallAnalyticsSystem : IExecuteSystem
{
    private GameContext _gameContext;
    private ITennisAnalytics _analytics;
    private IGroup<GameEntity> _strokeableBallGroup;
    private IGroup<GameStateEntity> _gameStateGroup;
    private IGroup<InputEntity> _strokeInputGroup;
    private GameplayParameters _gameplayParameters;

    public HitBallAnalyticsSystem(GameContext gameContext, GameStateContext gameStateContext, InputContext inputContext, ITennisAnalytics analytics, GameplayParameters gameplayParameters)
    {
        _gameContext = gameContext;
        _analytics = analytics;
        _gameplayParameters = gameplayParameters;
        // A ball is in this group only while it has Ball, BallScore and StrokeContact, so nothing
        // is reported on ticks without a stroke contact.
        _strokeableBallGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball, GameMatcher.BallScore, GameMatcher.StrokeContact));
        _gameStateGroup = gameStateContext.GetGroup(GameStateMatcher.AllOf(GameStateMatcher.CourtTerrain, GameStateMatcher.Rules, GameStateMatcher.Score));

        _strokeInputGroup = inputContext.GetGroup(InputMatcher.StrokeInput);
    }

    public void Execute()
    {
        foreach (var ballEntity in _strokeableBallGroup)
        {
            foreach (var inputEntity in _strokeInputGroup)
            {
                foreach (var strokerEntity in _gameContext.GetEntitiesWithPlayer(inputEntity.strokeInput.OwnerId))
                {
                    // Strokes by remote players are skipped here.
                    if (strokerEntity.isLocalPlayer)
                    {
                        foreach (var gameStateEntity in _gameStateGroup)
                        {
                            var rules = gameStateEntity.rules.Rules;
                            var score = gameStateEntity.score; // helper
                            
                            // Power comes from serve or rally power as in BallStrokeSystem, so
                            // prediction matches the real stroke.
                            var notDumpedStrokeConstants = GetNotDumpedStrokeConstants(ballEntity, strokerEntity, gameStateEntity);
                            // We're using a battery of functions that can be put together differently depending on the situation
                            // The first thing to do is calculate the height of the net that the ball needs to pass on its way to the receiving court.
                            var netHeight = rules.GetNetHeight(strokerEntity.stroking.InitialVelocity.normalized, ballEntity.strokeContact.StrokePoint);
                            // Restitution is chosen from the vertical velocity just before
                            // landing. That velocity is computed with the same constants as the
                            // trajectory, so the two agree.
                            var restitution = gameStateEntity.courtTerrain.GetRestitution(TrajectoryMath.GetVelocityBeforeLanding(ballEntity.strokeContact.StrokePoint, strokerEntity.stroking.InitialVelocity, notDumpedStrokeConstants).y);
                            var letParameters = new RealisticLetMath.LetCollisionParameters(0.01f, 0.3f);
                            var ballParameters = new RealisticLetMath.BallParameters(ballEntity.ball.RadiusInFlight);
                            var realStrokeTrajectory = new NewTennisBallTrajectory(netHeight, ballEntity.strokeContact.StrokePoint, strokerEntity.stroking.InitialVelocity, restitution, ballParameters, letParameters, notDumpedStrokeConstants);

                            // Bounds depend on both teams' scores and the stroker's team. A
                            // stroker with a Server component is checked against the serve
                            // rectangle instead of the rally one.
                            var strokerInboundRect = rules.GetRallyInboundsRect(score.ScoreTeamA, score.ScoreTeamB, strokerEntity.team.Team);
                            if (strokerEntity.hasServer)
                            {
                                strokerInboundRect = rules.GetServeInboundsRect(score.ScoreTeamA, score.ScoreTeamB, strokerEntity.team.Team);
                            }
                            bool isBallWillLandInBouds = BallWillLandInBounds(strokerInboundRect, realStrokeTrajectory);

                            // Expects exactly one entity on the opposing team; its position is
                            // only passed on to the event.
                            var opponentPosition = _gameContext.GetEntitiesWithTeam(strokerEntity.team.GetOpponentTeam()).SingleEntity().position.Position;

                            // Onboarding matches always send the tutorial event, even for serves.
                            // Serve and hit events report the position at TimeTillNthBounce(0),
                            // while the in-bounds flag comes from TimeTillNthBounce(1).
                            if(gameStateEntity.isOnboardShortMatch || gameStateEntity.isOnboardFullMatch)
                                _analytics.TutorialHitBall(ballEntity.strokeContact.ScoreVariables, ballEntity.ballScore, strokerEntity.hasServer,
                                    isBallWillLandInBouds, realStrokeTrajectory, opponentPosition, strokerEntity.position.Position);
                            else if (strokerEntity.hasServer)
                                _analytics.ServeBallEvent(ballEntity.strokeContact.ScoreVariables, ballEntity.ballScore, inputEntity.strokeInput.SwipeNormalizedSpeed, inputEntity.strokeInput.SwipeDirection, inputEntity.strokeInput.SwipeLength, inputEntity.strokeInput.TargetPosition, realStrokeTrajectory.PositionAtTime(realStrokeTrajectory.TimeTillNthBounce(0)), isBallWillLandInBouds, opponentPosition, strokerEntity.position.Position, strokerEntity.server.TimesTried);
                            else
                                _analytics.HitBallEvent(ballEntity.strokeContact.ScoreVariables, ballEntity.ballScore, inputEntity.strokeInput.SwipeNormalizedSpeed, inputEntity.strokeInput.SwipeDirection, inputEntity.strokeInput.SwipeLength, inputEntity.strokeInput.TargetPosition, realStrokeTrajectory.PositionAtTime(realStrokeTrajectory.TimeTillNthBounce(0)), isBallWillLandInBouds, opponentPosition, strokerEntity.position.Position);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Gravity is fixed at -9.8 and the step is Time.fixedDeltaTime. Power is the serve attribute
    /// for a server. Otherwise it is a rally power computed from the stroker's position, the
    /// elapsed time (for example 30 ticks at 0.02 s gives 0.6 s), the incoming trajectory's
    /// TimeTillNthBounce(1), its initial position and the stroke point.
    /// </summary>
    TrajectoryMath.WorldConstants GetNotDumpedStrokeConstants(GameEntity ballEntity, GameEntity strokerEntity, GameStateEntity gameStateEntity)
    {
        var notDumpedStrokeConstants = new TrajectoryMath.WorldConstants(Time.fixedDeltaTime, -9.8f, gameStateEntity.courtTerrain.TerminalVelocity);

        if (strokerEntity.hasServer)
        {
            notDumpedStrokeConstants.Power = strokerEntity.gameplayAttributes.CharacterAttributes.ServeAttributes.Power;
        }
        else
        {
            notDumpedStrokeConstants.Power = StrokeUtil.
                GetRallyPower(strokerEntity.position.Position, ballEntity.strokeContact.TicksFromInitialPosition * _gameContext.timeScale.scaledFixedDeltaTime,
                    ballEntity.flightState.Trajectory().TimeTillNthBounce(1), ballEntity.flightState.InitialPosition,
                    ballEntity.strokeContact.StrokePoint, strokerEntity.gameplayAttributes);
        }

        return notDumpedStrokeConstants;
    }

    /// <summary>
    /// Evaluates position and velocity at TimeTillNthBounce(1), reduces both to 2D, and tests the
    /// resulting ball ellipse against the bounds rectangle.
    /// </summary>
    bool BallWillLandInBounds(Rect inboundsRect, NewTennisBallTrajectory trajectory)
    {
        var ballImpactPos = trajectory.PositionAtTime(trajectory.TimeTillNthBounce(1));
        var ballImpactVelocity = trajectory.VelocityAtTime(trajectory.TimeTillNthBounce(1));
        // hardcoded ball size and height
        float ballSize = 0.08f;
        float ballHeight = 0.12f;

        return OfficialReview.BallLandedInsideCourt(new OfficialReview.BallEllipse(ballImpactVelocity.To2d(), ballImpactPos.To2d(), ballSize, ballHeight), inboundsRect);
    }
}
