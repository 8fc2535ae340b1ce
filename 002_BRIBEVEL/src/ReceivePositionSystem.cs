/*
 * Starts a player's reception of the ball when a receive-ball input arrives. The player must not
 * be movement-locked and must have a walk area. The response countdown is restarted at full
 * length, jogging is cleared, and any current movement is rebased at the present position. One of
 * three receive paths is then chosen from the ball's trajectory: a let, a ball that never crosses
 * the net, or a normal crossing. Each path computes freeze data with a ReceiveStrategy at the
 * unscaled step. The data sets the ball reception point, the surplus time, score adjustments and,
 * when valid, the stroke contact on both ball and player.
 */
using Entitas;
using UnityEngine;

public class ReceivePositionSystem : IExecuteSystem {
    private readonly GameplayConfig _config;
    private readonly GameContext _gameContext;
    private readonly InputContext _inputContext;
    private readonly GameStateContext _stateContext;
    private readonly IGroup<GameEntity> _playerGroup;
    private readonly IGroup<GameEntity> _ballGroup;

    public ReceivePositionSystem(GameplayConfig config, GameContext context, InputContext inputContext,
        GameStateContext stateContext) {
        _gameContext = context;
        _config = config;
        _inputContext = inputContext;
        // Movement-locked players are left out, so their receive inputs are not processed.
        _playerGroup = context.GetGroup(
            GameMatcher.AllOf(GameMatcher.Player, GameMatcher.Position, GameMatcher.Speed, GameMatcher.Clockable)
                .NoneOf(GameMatcher.LockedMovement)
        );

        _ballGroup = context.GetGroup(GameMatcher.AllOf(GameMatcher.Ball));
        _stateContext = stateContext;
    }

    public void Execute() {
        foreach (var ballEntity in _ballGroup) {
            foreach (var playerEntity in _playerGroup) {
                foreach (var inputEntity in _inputContext.GetEntitiesWithReceiveBallInput(playerEntity.player.Id)) {
                    foreach (var walkAreaEntity in _stateContext.GetEntitiesWithWalkArea(playerEntity.player.Id)) {
                        // The same attribute value is used for both arguments, so the countdown
                        // starts at its full length.
                        playerEntity.ReplaceResponseTime(playerEntity.gameplayAttributes.ResponseTime,
                            playerEntity.gameplayAttributes.ResponseTime);
                        playerEntity.isJogging = false;

                        // Rebasing at the current position with parametric time 0 keeps the target
                        // and speed while restarting the movement's timing from here.
                        if (playerEntity.hasMovement) {
                            playerEntity.ReplaceMovement(
                                playerEntity.position.Position,
                                0,
                                playerEntity.movement.TargetPosition,
                                playerEntity.movement.Speed
                            );
                        }


                        var trajectory = ballEntity.flightState.Trajectory();
                        if (trajectory.IsLet()) {
                            var freezeData = new ReceiveStrategy(new ConstantMaxReachWrapper(),
                                    _gameContext.timeScale.unscaledFixedDeltaTime)
                                .GetFreezeDataWithLet(
                                    playerEntity,
                                    ballEntity,
                                    walkAreaEntity,
                                    _config);
                            // Freeze data is computed at the unscaled step, so tick counts are
                            // divided by the time-scale factor here.
                            freezeData.TicksTillStrokeContact =
                                SanitizeTicks(_gameContext.timeScale.Factor, freezeData.TicksTillStrokeContact);
                            // In the let path, the time until the let reaction is scaled the same
                            // way.
                            freezeData.TimeTillLetReaction =
                                SanitizeTime(_gameContext.timeScale.Factor, freezeData.TimeTillLetReaction);
                            // For a let, the reception point is the position before the let, while
                            // LetReception below keeps the final receive position.
                            AddBallReception(ballEntity, playerEntity, trajectory,
                                freezeData.BeforeLetReceivePosition);
                            AddOtherReceiveRelatedEntities(freezeData, ballEntity, playerEntity);
                            playerEntity.AddLetReception(
                                freezeData.TimeTillLetReaction,
                                freezeData.ReceivePosition
                            );
                        } else if (float.IsInfinity(trajectory.CrossNetTime())) {
                            // This path has no walk area or config input and converts no ticks.
                            var freezeData = new ReceiveStrategy(new ConstantMaxReachWrapper(),
                                    _gameContext.timeScale.unscaledFixedDeltaTime)
                                .GetFreezeDataWhenDoesNotCrossNet(
                                    playerEntity,
                                    ballEntity);
                            AddBallReception(ballEntity, playerEntity, trajectory, freezeData.ReceivePosition);
                            AddOtherReceiveRelatedEntities(freezeData, ballEntity, playerEntity);
                        }
                        else {
                            var freezeData = new ReceiveStrategy(new ConstantMaxReachWrapper(),
                                    _gameContext.timeScale.unscaledFixedDeltaTime)
                                .GetFreezeDataWithoutLet(
                                    playerEntity,
                                    ballEntity,
                                    walkAreaEntity,
                                    _config);
                            freezeData.TicksTillStrokeContact =
                                SanitizeTicks(_gameContext.timeScale.Factor, freezeData.TicksTillStrokeContact);
                            AddBallReception(ballEntity, playerEntity, trajectory, freezeData.ReceivePosition);
                            AddOtherReceiveRelatedEntities(freezeData, ballEntity, playerEntity);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Picks the ball reception point. If the trajectory does not cross the net, the point is moved
    /// only part way, using the fraction of net-cross time over the player's time window. Otherwise
    /// the given position is used as is.
    /// </summary>
    private void AddBallReception(
        GameEntity ballEntity,
        GameEntity playerEntity,
        NewTennisBallTrajectory trajectory,
        Vector3 ballReceptionPosition
    ) {
        if (!trajectory.CrossNet()) {
            // The window is travel time at full speed plus the response time, e.g. 4 m at 4 m/s
            // plus 0.5 s gives 1.5 s.
            var timeWindowToReceive = (ballReceptionPosition - playerEntity.position.Position).magnitude /
                               playerEntity.speed.Value + playerEntity.gameplayAttributes.ResponseTime;
            
            // With a net-cross time of 0.75 s and a 1.5 s window the point is halfway.
            // Vector3.Lerp clamps the fraction to 0..1, so a larger ratio gives the full position.
            var correctPosition = Vector3.Lerp(playerEntity.position.Position, ballReceptionPosition, trajectory.CrossNetTime() / timeWindowToReceive);
            playerEntity.AddBallReception(correctPosition);
        }
        else {
            playerEntity.AddBallReception(ballReceptionPosition);
        }
    }

    /// <summary>
    /// Applies the parts of a reception shared by all three paths, then adds stroke contact when
    /// the freeze data is valid.
    /// </summary>
    private void AddOtherReceiveRelatedEntities(ReceiveStrategy.FreezeData freezeData, GameEntity ballEntity,
        GameEntity playerEntity) {
        // Read before isServing is cleared below, because the stroke contact rule depends on it.
        var hasInitialServeAction = ballEntity.isServing;

        // Resets the last input position to zero at each reception.
        playerEntity.player.LastInputPosition = Vector3.zero;
        playerEntity.AddTimeSurplus(freezeData.TimeSurplus);
        ballEntity.isServing = false;
        ballEntity.ReplaceBallAdjustedScore(freezeData.AdjustedScore.BallAngleAdjustment,
            freezeData.AdjustedScore.InputPositionAdjustment);

        if (freezeData.isValid()) {
            // Ticks until the first bounce are truncated from the bounce time over power and the
            // scaled step, e.g. 0.6 s at power 1 and 0.02 s is 30 ticks. With contact at 35 ticks
            // the ball bounces first.
            var isLastStroke = (int)(ballEntity.flightState.Trajectory().TimeTillNthBounce(1) /
                                     ballEntity.flightState.Constants.Power / _gameContext.timeScale.scaledFixedDeltaTime) <
                               freezeData.TicksTillStrokeContact;

            // Contact is added for every non-serve, and for a serve only when the bounce comes
            // before contact.
            if ((hasInitialServeAction & isLastStroke) || !hasInitialServeAction) {
                ballEntity.AddStrokeContact(freezeData.TicksTillStrokeContact,
                    ballEntity.clock.Tick + freezeData.TicksTillStrokeContact, freezeData.StrokePoint,
                    freezeData.ScoreVariables);
                playerEntity.AddStrokeContact(
                    freezeData.TicksTillStrokeContact,
                    playerEntity.clock.Tick + freezeData.TicksTillStrokeContact,
                    freezeData.StrokePoint,
                    freezeData.ScoreVariables
                );
            }

            // An invalid trajectory that bounces before contact takes the ball out of play.
            if (!ballEntity.isValidTrajectory & isLastStroke) {
                ballEntity.isInGame = false;
            }
        }
    }

    /// <summary>
    /// Divides by the time-scale factor and rounds to a whole tick, e.g. 30 ticks at factor 1.5
    /// gives 20.
    /// </summary>
    private int SanitizeTicks(float timeScaleFactor, int ticks) {
        return Mathf.RoundToInt(ticks / timeScaleFactor);
    }

    /// <summary>
    /// Divides a duration by the time-scale factor, e.g. 0.9 s at factor 1.5 gives 0.6 s.
    /// </summary>
    private float SanitizeTime(float timeScaleFactor, float time) {
        return time / timeScaleFactor;
    }
}
