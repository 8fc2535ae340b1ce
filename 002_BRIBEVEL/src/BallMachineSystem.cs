/*
 * Launches balls from the ball machine when their request timer expires. For each expired request,
 * while rules with court terrain and a running clocked practice exist, it takes the command picked
 * by Min over OrderId. It then builds a new trajectory from the machine's spawn point with that
 * command's initial velocity, replaces the ball's flight state and resets its flags for a fresh
 * in-play shot. The command is then marked Expired, so BallMachineCommandExpiringSystem, later in
 * the same feature, either destroys it or clears the flag for reuse.
 */
using Entitas;
using UnityEngine;

public class BallMachineSystem : IExecuteSystem
{
    private GameContext _gameContext;
    private IGroup<GameEntity> _ballMachineGroup;
    private IGroup<GameEntity> _commandGroup;
    private IGroup<GameEntity> _practiceGroup;
    private IGroup<TimeoutEntity> _requestTimeoutGroup;
    private IGroup<GameStateEntity> _rulesGroup;

	public BallMachineSystem(GameContext gameContext, TimeoutContext timeoutContext, GameStateContext gameStateContext)
	{
        _gameContext = gameContext;
		_ballMachineGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.BallMachine, GameMatcher.Player, GameMatcher.Position));
        // Excluding Expired means a command fired earlier this tick is not offered again until it
        // is reset.
        _commandGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.BallMachineCommand).NoneOf(GameMatcher.Expired));
        _requestTimeoutGroup = timeoutContext.GetGroup(TimeoutMatcher.AllOf(
            TimeoutMatcher.BallMachineRequest,
            TimeoutMatcher.Expired
        ));
        _rulesGroup = gameStateContext.GetGroup(GameStateMatcher.AllOf(GameStateMatcher.Rules, GameStateMatcher.CourtTerrain));
        _practiceGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Clock, GameMatcher.Clockable, GameMatcher.PracticeScore)
        .NoneOf(GameMatcher.PracticeEnded)
    );
	}

    public void Execute()
    {
        foreach (var rulesEntity in _rulesGroup)
        {
            foreach (var practiceEntity in _practiceGroup)
            {
                foreach (var timeoutEntity in _requestTimeoutGroup)
                {
                    foreach (var ballMachineEntity in _ballMachineGroup)
                    {
                        // The command is chosen anew for each expired request, so a second request
                        // in the same tick sees a different command once the first is flagged
                        // Expired below.
                        GameEntity commandEntity = _commandGroup.GetEntities().Min((entityA) => entityA.ballMachineCommand.OrderId);
                        if (commandEntity != null)
                        {
                            // Only the ball whose id the request carries is relaunched. If no such
                            // ball exists, the command is still marked Expired.
                            foreach (var ballEntity in _gameContext.GetEntitiesWithBall(timeoutEntity.ballMachineRequest.BallId))
                            {
                                var ballComponent = ballEntity.ball;
                                var initialVelocity = commandEntity.ballMachineCommand.InitialVelocity;

                                var targetHorizontalDirection = initialVelocity.normalized;
                                // The launch point is the machine's position offset by its
                                // SpawnPoint.
                                var launcherPosition = ballMachineEntity.position.Position + ballMachineEntity.ballMachine.SpawnPoint;
                                // Net height is looked up along the normalized launch direction
                                // from the launch point.
                                var net = rulesEntity.rules.Rules.GetNetHeight(targetHorizontalDirection, launcherPosition);
                                var ballDimensions = new Vector3(0.7f, 0.9f, 0.7f);

                                var worldConstants = new TrajectoryMath.WorldConstants(1f, -9.8f, rulesEntity.courtTerrain.TerminalVelocity);
                                var collisionParameters = new RealisticLetMath.LetCollisionParameters(0.01f, 0.3f);
                                var ballParameters = new RealisticLetMath.BallParameters(ballComponent.RadiusInFlight);

                                var trajectory = new NewTennisBallTrajectory(net, launcherPosition, initialVelocity,
                                    ballDimensions,
                                    ballParameters, collisionParameters, worldConstants);

                                // Replaces the whole flight state, including let and net-crossing
                                // results computed once from the new trajectory, so
                                // BallParametricMovementSystem reads the new path on later ticks.
                                ballEntity.ReplaceFlightState(launcherPosition, initialVelocity, ballDimensions, worldConstants, ballComponent.RadiusInFlight,
                                    net, trajectory, trajectory.IsLet(), trajectory.CrossNet());
                                // Restarting ParametricTime at 0 samples the new trajectory from
                                // its start.
                                ballComponent.ParametricTime = 0;

                                ballEntity.isInGame = true;
                                ballEntity.ReplaceOwner(ballMachineEntity.player.Id);
                                // Without StrokeContact the ball falls into
                                // BallMachineStrokeFailRequestCreateSystem's second-bounce branch
                                // until a new contact is recorded.
                                if (ballEntity.hasStrokeContact)
                                {
                                    ballEntity.RemoveStrokeContact();
                                }
                                if (ballEntity.isInvisible)
                                {
                                    ballEntity.isInvisible = false;
                                }
                                ballEntity.isValidTrajectory = true;
                                ballEntity.isLandInbounds = true;
                                // Physics is switched off both on the entity flag and on its
                                // visual.
                                ballEntity.isPhysics = false;
                                ballEntity.ballVisual.Visual.DisablePhysics();
                            }
                            commandEntity.isExpired = true;
                        }
                    }
                }
            }
        }
    }
}
