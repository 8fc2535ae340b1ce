/*
 * Turns each StrokeCollision into a new ball flight. For each collision and each game-state entity
 * holding Rules and CourtTerrain, it finds the ball and the striking player by id and builds world
 * constants, a net height and a terrain restitution. From these it builds a
 * NewTennisBallTrajectory from the stroke point and stores it as the ball's flight state. It then
 * hands ownership and the clock to the player and drops StrokeContact. Finally it judges the new
 * flight against the striker's inbounds area to set the valid-trajectory, lands-inbounds and
 * serving flags.
 */
using Entitas;
using Entitas.VisualDebugging.Unity;
using UnityEngine;

public class BallStrokeSystem : IExecuteSystem
{
    private readonly GameplayParameters _gameplayParameters;

    readonly GameContext _gameContext;
    readonly GameStateContext _gameStateContext;
    readonly IGroup<GameEntity> _strokeCollisionGroup;
    readonly IGroup<GameStateEntity> _gameStateGroup;

    public BallStrokeSystem(GameContext gameContext, GameStateContext gameStateContext, GameplayParameters gameplayParameters)
    {
        _gameplayParameters = gameplayParameters;
        _gameContext = gameContext;
        _gameStateContext = gameStateContext;
        _strokeCollisionGroup = gameContext.GetGroup(GameMatcher.StrokeCollision);
        _gameStateGroup = gameStateContext.GetGroup(GameStateMatcher.AllOf(GameStateMatcher.Rules, GameStateMatcher.CourtTerrain));
    }

    public void Execute()
    {
        foreach (var strokeCollisionEntity in _strokeCollisionGroup)
        {
            foreach (var gameStateEntity in _gameStateGroup)
            {
                var ball = _gameContext.GetEntitiesWithBall(strokeCollisionEntity.strokeCollision.BallId).SingleEntity();
                var player = _gameContext.GetEntitiesWithPlayer(strokeCollisionEntity.strokeCollision.PlayerId).SingleEntity();
                // This must run before ReplaceFlightState, because rally power reads the incoming
                // flight's trajectory and initial position.
                var constants = GetNotDumpedStrokeConstants(ball, player, gameStateEntity);
                // Net height depends on the stroke's direction (its normalized initial velocity)
                // and on where the ball was struck.
                var netHeight = gameStateEntity.rules.Rules.GetNetHeight(player.stroking.InitialVelocity.normalized, ball.strokeContact.StrokePoint);
                // Restitution is chosen from the vertical component of the velocity the new stroke
                // would have just before it lands.
                var restitution = gameStateEntity.courtTerrain.GetRestitution(
                    TrajectoryMath.GetVelocityBeforeLanding(ball.strokeContact.StrokePoint, player.stroking.InitialVelocity, constants).y);

                // These are the same let-collision and ball parameters the throw uses when it
                // builds its trajectory.
                var letParameters = new RealisticLetMath.LetCollisionParameters(20 * 0.01f, 30 * 0.01f);
                var ballParameters = new RealisticLetMath.BallParameters(ball.ball.RadiusInFlight);
                var tennisBallTrajectory = new NewTennisBallTrajectory(netHeight, ball.strokeContact.StrokePoint,
                    player.stroking.InitialVelocity, restitution, ballParameters, letParameters, constants);

                // The stored initial velocity is the trajectory's own velocity at time 0, not the
                // player's raw stroke velocity.
                ball.ReplaceFlightState(ball.strokeContact.StrokePoint,
                    tennisBallTrajectory.VelocityAtTime(0),
                    restitution,
                    constants,
                    ball.ball.RadiusInFlight,
                    netHeight,
                    tennisBallTrajectory,
                    tennisBallTrajectory.IsLet(),
                    tennisBallTrajectory.CrossNet());

                // Parametric time is reset so that the new trajectory is sampled from the stroke
                // point onward.
                ball.ball.ParametricTime = 0;
                ball.ReplaceOwner(strokeCollisionEntity.strokeCollision.PlayerId);
                // The ball's clock jumps to the striking player's tick, so both continue from the
                // same tick.
                ball.ReplaceClock(player.clock.Tick);
                // Removing StrokeContact takes the ball out of the groups that wait for a pending
                // contact.
                ball.RemoveStrokeContact();

                // The inbounds area is looked up by the striking player's id, so each side is
                // judged against its own rectangle.
                var inboundsRect = _gameStateContext.GetEntitiesWithInboundsArea(strokeCollisionEntity.strokeCollision.PlayerId).SingleEntity().rect.Value;
                // Both checks read the flight state that was just replaced above, not the incoming
                // flight.
                ball.isValidTrajectory = IsValidTrajectory(inboundsRect, ball, player);
                ball.isLandInbounds = BallWillLandInBounds(inboundsRect, ball.flightState);
                // Serving is true exactly when the striking player has a Server component.
                ball.isServing = player.hasServer;
            }
        }

    }

    /// <summary>
    /// Builds constants with a factor of 1, gravity of -9.8 and the court's terminal velocity, then
    /// sets Power. A server uses its serve power. Otherwise power comes from GetRallyPower, fed
    /// with the time the ball flew to the contact point: for example, 30 ticks at a scaled delta of
    /// 0.02 gives 0.6 s. It also uses the incoming flight's time to its first bounce and its start
    /// and stroke points.
    /// </summary>
    private TrajectoryMath.WorldConstants GetNotDumpedStrokeConstants(GameEntity ballEntity, GameEntity playerEntity, GameStateEntity gameStateEntity)
    {
        var stroke = new TrajectoryMath.WorldConstants(1, -9.8f, gameStateEntity.courtTerrain.TerminalVelocity);
        if (playerEntity.hasServer)
        {
            stroke.Power = playerEntity.gameplayAttributes.CharacterAttributes.ServeAttributes.Power;
        }
        else
        {
            stroke.Power = StrokeUtil.GetRallyPower(playerEntity.position.Position,
                ballEntity.strokeContact.TicksFromInitialPosition * _gameContext.timeScale.scaledFixedDeltaTime,
                ballEntity.flightState.Trajectory().TimeTillNthBounce(1),
                ballEntity.flightState.InitialPosition, ballEntity.strokeContact.StrokePoint,
                playerEntity.gameplayAttributes);
        }

        return stroke;
    }

    /// <summary>
    /// A trajectory is valid when it crosses the net, is not a let when the owner is serving, and
    /// lands inside the given rectangle.
    /// </summary>
    private bool IsValidTrajectory(Rect inboundsRect,
        GameEntity ballEntity, GameEntity ownerEntity)
    {
        var trajectory = ballEntity.flightState.Trajectory();
        var isValidTrajectory = trajectory.CrossNet();
        if (ownerEntity.hasServer)
        {
            // Only serves are rejected for being a let; in a rally a let trajectory can still be
            // valid.
            isValidTrajectory &= !trajectory.IsLet();
        }

        return isValidTrajectory && BallWillLandInBounds(inboundsRect, ballEntity.flightState);
    }

    /// <summary>
    /// Samples the trajectory at its first bounce and projects the position and velocity to 2D. It
    /// builds a ball ellipse from them and lets OfficialReview decide whether that ellipse lies
    /// inside the rectangle.
    /// </summary>
    private bool BallWillLandInBounds(Rect inboundsRect, FlightStateComponent flightState)
    {
        var trajectory = flightState.Trajectory();
        var landingPosition = trajectory.PositionAtTime(trajectory.TimeTillNthBounce(1));
        var landingVelocity = trajectory.VelocityAtTime(trajectory.TimeTillNthBounce(1));

        // This radius is fixed here and is separate from the ball's RadiusInFlight, which the
        // trajectory uses.
        const float ballRadius = 0.08f;
        const float ballLandBackOff = 0.12f;

        var ballEllipse = new OfficialReview.BallEllipse(landingVelocity.To2d(), landingPosition.To2d(),
            ballRadius, ballLandBackOff);
        return OfficialReview.BallLandedInsideCourt(ballEllipse, inboundsRect);
    }
}
