/*
 * Starts a serve toss for each ThrowInput. The single ball is given to the thrower and its clock
 * is set to the input's tick. An upward flight starts from the player's hands and is timed to
 * reach the throw contact point after 0.8 s. A StrokeContact is scheduled for the tick the ball
 * gets there. The toss is marked in game but neither valid nor landing inbounds.
 */
using Entitas;
using UnityEngine;

public class BallThrowStateCreateSystem : IExecuteSystem
{
    readonly GameContext _gameContext;
    readonly IGroup<InputEntity> _group;
    readonly IGroup<GameEntity> _ballGroup;

    public BallThrowStateCreateSystem(InputContext context, GameContext gameContext)
    {
        _gameContext = gameContext;
        _group = context.GetGroup(InputMatcher.ThrowInput);
        _ballGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball));
    }

    public void Execute()
    {
        // The ball is fetched once, so every throw input handled in one run acts on the same ball.
        var ballEntity = _ballGroup.GetSingleEntity();

        foreach (var inputEntity in _group)
        {
            var throwInput = inputEntity.throwInput;

            GameEntity playerEntity = GetPlayerEntity(throwInput.OwnerId);
            // AddOwner, AddStrokeContact and AddFlightState are Adds, and Entitas throws if the
            // ball already has the component.
            ballEntity.AddOwner(playerEntity.player.Id);
            // The clock must be set before the StrokeContact below, because the contact tick is
            // read from it.
            ballEntity.ReplaceClock(throwInput.SimulationTick);

            Vector3 initialPosition = BallTrajectoryUtil.BallPositionOnPlayerHands(playerEntity.position.Position, playerEntity.gameplayAttributes);
            Vector3 strokePoint = BallTrajectoryUtil.GetThrowStrokeContactPoint(playerEntity.position.Position, playerEntity.gameplayAttributes);

            var throwDuration = 0.8f;
            // This is the vertical rise from the hands to the contact point that the toss has to
            // cover in throwDuration.
            var heightWhenThrown = strokePoint.y - initialPosition.y;

            // Unlike a stroke, the toss scales its factor by the inverse of the time scale and
            // uses the serve terminal velocity on the y axis only.
            var stroke = new TrajectoryMath.WorldConstants(1f / _gameContext.timeScale.Factor, -9.8f, new Vector3(0, TennisBallBalance.GetServeTerminalVelocity(), 0));
            var initialVelocity = BallTrajectoryUtil.GetThrowInitialVelocity(heightWhenThrown, throwDuration, stroke);

            var characterCenter = CharacterUtil.CharacterReachCenter(playerEntity.position.Position, playerEntity.gameplayAttributes);
            var strokeVariables = new BallScoreCalculator.ScoreVariables();
            strokeVariables.StrokeDistance = (strokePoint - characterCenter).magnitude;
            strokeVariables.BallHeight = strokePoint.y;
            // The ball is treated as having no speed at the toss contact point.
            strokeVariables.BallSpeedAtStrokePosition =
                0;

            // The cast truncates: 0.8 / 0.02 gives 40 ticks, so a throw at tick 500 gets contact
            // tick 540, while 0.8 / 0.03 (26.67) gives only 26 ticks.
            var ticksFromInitialPosition = (int)(throwDuration / _gameContext.timeScale.unscaledFixedDeltaTime);
            ballEntity.AddStrokeContact(ticksFromInitialPosition, ballEntity.clock.Tick + ticksFromInitialPosition, strokePoint, strokeVariables);
            ballEntity.isValidTrajectory = false;
            ballEntity.isLandInbounds = false;
            ballEntity.isInGame = true;

            var restitution = new Vector3(0, 0.5f, 0);

            var letParameters = new RealisticLetMath.LetCollisionParameters(20 * 0.01f, 30 * 0.01f);
            var ballParameters = new RealisticLetMath.BallParameters(ballEntity.ball.RadiusInFlight);
            // A net height of 0 is passed because the toss goes straight up on the thrower's side.
            var tennisBallTrajectory = new NewTennisBallTrajectory(0, initialPosition,
                initialVelocity, restitution, ballParameters, letParameters, stroke);
            ballEntity.ball.ParametricTime = 0;
            ballEntity.AddFlightState(initialPosition, initialVelocity, new Vector3(0, 0.5f, 0),
                stroke,
                ballEntity.ball.RadiusInFlight, 0, tennisBallTrajectory, tennisBallTrajectory.IsLet(),
                tennisBallTrajectory.CrossNet());
        }
    }

    /// <summary>
    /// Finds the player entity whose Player id matches, by way of the player index.
    /// </summary>
    public GameEntity GetPlayerEntity(int id)
    {
        var playerGroup = _gameContext.GetEntitiesWithPlayer(id);
        return playerGroup.SingleEntity();
    }
}
