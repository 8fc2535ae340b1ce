/*
 * At the start of a rally or a retried serve, moves each serving team member to the server spot
 * from the rules and every other team member to the receiver spot. Both spots depend on the
 * current score and the member's team. It also strips movement, stroke and timing state from those
 * members and returns the single ball to an idle, ownerless state.
 */
using Entitas;

public class ServePositionEnforceSystem : IExecuteSystem {
    private IGroup<GameStateEntity> _gotoServiceGroup;
    private IGroup<GameEntity> _serverGroup;
    private IGroup<GameEntity> _receiverGroup;
    private IGroup<GameEntity> _ballGroup;

    public ServePositionEnforceSystem(GameContext gameContext, GameStateContext gameStateContext) {
        _gotoServiceGroup = gameStateContext.GetGroup(GameStateMatcher.AllOf(GameStateMatcher.Score, GameStateMatcher.Rules).AnyOf(GameStateMatcher.StartRally, GameStateMatcher.RetryServe));
        _serverGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Team, GameMatcher.Server));
        // Receivers are simply team entities without a Server component.
        _receiverGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Team).NoneOf(GameMatcher.Server));
        _ballGroup = gameContext.GetGroup(GameMatcher.Ball);
    }

    public void Execute() {
        foreach (GameStateEntity startRallyGameStateEntity in _gotoServiceGroup) {
            int teamAPoints = startRallyGameStateEntity.score.ScoreTeamA;
            int teamBPoints = startRallyGameStateEntity.score.ScoreTeamB;

            foreach (GameEntity server in _serverGroup) {
                UnityEngine.Vector3 position = startRallyGameStateEntity.rules.Rules.GetServerPosition(teamAPoints, teamBPoints, server.team.Team);
                ResetPlayer(server, position);
            }

            foreach (GameEntity receiver in _receiverGroup) {
                UnityEngine.Vector3 position = startRallyGameStateEntity.rules.Rules.GetServeReceiverPosition(teamAPoints, teamBPoints, receiver.team.Team);
                ResetPlayer(receiver, position);
            }

            // Assumes exactly one ball entity exists.
            ResetBall(_ballGroup.GetSingleEntity());
        }
    }

    /// <summary>
    /// Each removal is guarded because Entitas throws when removing a component the entity lacks.
    /// Replacing the position works whether or not one exists.
    /// </summary>
    private void ResetPlayer(GameEntity entity, UnityEngine.Vector3 position) {
        entity.ReplacePosition(position);

        if (entity.hasMovement)
            entity.RemoveMovement();

        if (entity.hasBallReception)
            entity.RemoveBallReception();

        if (entity.hasLetReception)
            entity.RemoveLetReception();

        if (entity.hasResponseTime)
            entity.RemoveResponseTime();

        if (entity.hasRecoverTime)
            entity.RemoveRecoverTime();

        entity.isLockedMovement = false;
        entity.isServing = false;
        entity.isJogging = false;
        entity.isPendingAutomaticWalk = false;

        if (entity.hasStroking)
            entity.RemoveStroking();
        entity.isStroked = false;
        if (entity.hasStrokeContact)
            entity.RemoveStrokeContact();
    }

    /// <summary>
    /// Clears flight, ownership and the in-game and trajectory flags, so ball groups that require
    /// them, such as flight or official-review groups, stop matching the ball.
    /// </summary>
    private void ResetBall(GameEntity ballEntity) {
        if (ballEntity.hasFlightState)
            ballEntity.RemoveFlightState();

        Logger.Log("Reset ball!");

        if (ballEntity.hasOwner)
            ballEntity.RemoveOwner();

        ballEntity.isInGame = false;
        ballEntity.isValidTrajectory = false;
        ballEntity.isLandInbounds = false;

        if (ballEntity.hasStrokeContact)
            ballEntity.RemoveStrokeContact();
    }
}
