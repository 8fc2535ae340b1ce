/*
 * Reconciles the client's predicted ball with authoritative ball snapshots from the gameplay
 * client. Snapshots arrive through the OnBallStateChange callback, and each one is stored as a
 * BallRemoteState entity. Each Execute takes the entity with the lowest SimulationTick and
 * compares it with the ball's local history entry at that same tick. It overwrites the live ball
 * when they differ or when no entry has that tick. After an overwrite, a local ball gets a
 * FastForward holding how many ticks it had run past the snapshot, and that ball's history is
 * expired.
 */
using Entitas;
using UnityEngine;

public class BallStateClientSystem : IExecuteSystem
{
    private IGameplayClient _client;

    private readonly GameContext _gameContext;
    private readonly RemoteStateContext _remoteContext;
    private readonly HistoryContext _historyContext;
    private readonly IGroup<RemoteStateEntity> _remoteGroup;
    private readonly IGroup<GameEntity> _ballGroup;
    private readonly IGroup<GameStateEntity> _rulesGroup;

    public BallStateClientSystem(IGameplayClient client, GameContext gameContext,
        RemoteStateContext remoteContext, HistoryContext historyContext, GameStateContext gameStateContext)
    {
        _client = client;
        _gameContext = gameContext;
        _remoteContext = remoteContext;
        _historyContext = historyContext;
        _remoteGroup = remoteContext.GetGroup(RemoteStateMatcher.BallRemoteState);
        _ballGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball, GameMatcher.Clock));
        _rulesGroup = gameStateContext.GetGroup(GameStateMatcher.Rules);
        // Snapshots are only queued by the callback; they are applied later, inside Execute.
        _client.OnBallStateChange(CreateBallState);
    }

    ~BallStateClientSystem()
    {
        // Runs from the finalizer, so the handlers are cleared only when the garbage collector
        // collects this system.
        _client.ResetHandlers();
    }

    public void Execute()
    {
        // Picks the snapshot entity with the smallest SimulationTick, so snapshots are handled in
        // tick order, one per call; a null result means there was nothing to pick and the frame is
        // skipped.
        RemoteStateEntity minRemoteEntity =
            _remoteGroup.GetEntities().Min(entity => entity.ballRemoteState.SimulationTick);
        if (minRemoteEntity == null) return;

        BallRemoteStateComponent remote = minRemoteEntity.ballRemoteState;
        short remoteID = remote.Id;
        GameEntity ball = _gameContext.GetEntitiesWithBall(remoteID).SingleEntity();
        // Captured before any overwrite, because OverwriteBallState resets the clock to the
        // snapshot tick, and the gap between the two gives the fast-forward length.
        int ballSimTick = ball.clock.Tick;
        bool overwrittenHistory = false;

        var synchronized = false;

        foreach (HistoryEntity entity in _historyContext.GetEntitiesWithHistory(remoteID))
        {
            HistoryComponent localHistory = entity.history;

            var remoteTick = remote.SimulationTick;
            int localTick = localHistory.Tick;
            // Only the history entry recorded at exactly the snapshot tick is compared; finding
            // one counts as synchronized even when its contents differ.
            if (localTick == remoteTick)
            {
                synchronized = true;

                // CompareBall returns true when the states differ, not when they match.
                if (CompareBall(remote, entity))
                {
                    Logger.Log(
                        $"Differ " +
                        $"initialPosition: {remote.HasFlightState && remote.InitialPosition != entity.flightState.InitialPosition}, " +
                        $"initialVelocity: {remote.HasFlightState && remote.InitialVelocity != entity.flightState.InitialVelocity}, " +
                        $"strokeContact: {!(remote.StrokeContact == entity.hasStrokeContact)}"
                    );

                    Logger.LogWarning("Overwrite ball history AT tick " + remote.SimulationTick);

                    OverwriteBallState(ball, remote);
                    overwrittenHistory = true;
                }
            }

            // Entries at or before the snapshot tick are expired whether or not they matched;
            // newer entries stay unless an overwrite happens below.
            if (localTick <= remoteTick)
            {
                entity.isExpired = true;
            }
        }


        // With no local entry at the snapshot tick, the prediction cannot be checked, so the
        // server state is taken as is.
        if (!synchronized)
        {
            Logger.LogWarning("Overwrite ball history TO tick " + remote.SimulationTick);

            OverwriteBallState(ball, remote);
            overwrittenHistory = true;
        }

        if (overwrittenHistory)
        {
            if (ball.hasFastForward)
            {
                ball.RemoveFastForward();
            }

            // isLocal here reflects the ownership just copied from the snapshot. Example: the ball
            // had reached tick 120 and the snapshot is at tick 100, giving FastForward(20); with a
            // snapshot ahead at 130, Max clamps the value to 0.
            if (ball.isLocal)
            {
                ball.AddFastForward(Mathf.Max(ballSimTick - ball.clock.Tick, 0));
                Logger.Log(
                    $"Add fast forward for ball {ball.ball.Id} from tick {ball.clock.Tick} to {ballSimTick}");
            }

            // After an overwrite, all of this ball's history is expired, including entries after
            // the snapshot tick, because they were predicted from the replaced state.
            foreach (HistoryEntity entity in _historyContext.GetEntitiesWithHistory(remoteID))
            {
                entity.isExpired = true;
            }
        }
        else
        {
            Logger.Log($"Client and server balls are synchronized up to tick {remote.SimulationTick}");
        }
        // Marked processed on every path past the null check, whether or not anything was
        // overwritten.
        minRemoteEntity.isProcessed = true;
    }


    /// <summary>
    /// Copies the snapshot onto the live ball. Optional parts (flight state, stroke contact, stroke
    /// collision, owner) are replaced when the snapshot has them and removed otherwise, so no
    /// component left over from the old prediction survives when the server lacks it.
    /// </summary>
    private void OverwriteBallState(GameEntity entity, BallRemoteStateComponent remote)
    {
        BallComponent ball = entity.ball;
        ball.ParametricTime = remote.ParametricTime;

        entity.isInGame = remote.IsInGame;

        if (remote.HasFlightState)
        {
            // The trajectory is rebuilt locally from the snapshot's launch values, the net height
            // from the single rules entity and the ball's in-flight radius; its let and
            // net-crossing results are stored with the flight state.
            float netHeight = _rulesGroup.GetSingleEntity().rules.Rules.GetNetHeight(remote.InitialVelocity,
                remote.InitialPosition);
            var constants =
                new TrajectoryMath.WorldConstants(remote.Power, remote.Gravity, remote.TerminalVelocity);
            var colParamsConservative =
                new RealisticLetMath.LetCollisionParameters(0.01f, 0.3f);
            var ballParams = new RealisticLetMath.BallParameters(ball.RadiusInFlight);
            var rtbt = new NewTennisBallTrajectory(netHeight, remote.InitialPosition, remote.InitialVelocity,
                remote.Restitution, ballParams, colParamsConservative, constants);

            entity.ReplaceFlightState(remote.InitialPosition, remote.InitialVelocity, remote.Restitution, constants,
                ball.RadiusInFlight, netHeight, rtbt, rtbt.IsLet(), rtbt.CrossNet());
        }
        else
        {
            if (entity.hasFlightState) entity.RemoveFlightState();
        }

        if (remote.StrokeContact)
        {
            entity.ReplaceStrokeContact(remote.TicksFromInitialPosition, remote.StrokeTick, remote.StrokePoint,
                remote.ScoreVariables);
        }
        else
        {
            if (entity.hasStrokeContact) entity.RemoveStrokeContact();
        }

        entity.ReplaceBallScore(remote.Score, remote.ScoreSpeed, remote.ScoreHeight, remote.ScoreDistance,
            remote.ScoreHandicapTime);

        if (remote.StrokeCollision)
        {
            entity.ReplaceStrokeCollision(remote.CollisionPlayerId, remote.CollisionBallId);
        }
        else
        {
            if (entity.hasStrokeCollision) entity.RemoveStrokeCollision();
        }

        if (remote.HasOwner)
        {
            entity.ReplaceOwner(remote.OwnerId);
        }
        else
        {
            if (entity.hasOwner) entity.RemoveOwner();
        }

        // The ball counts as local only when it has an owner and that owner's player entity is
        // local; an ownerless ball is never local.
        if (remote.HasOwner && _gameContext.GetEntitiesWithPlayer(remote.OwnerId).SingleEntity().isLocal)
        {
            entity.isLocal = true;
        }
        else
        {
            entity.isLocal = false;
        }

        entity.isServing = remote.Serving;
        entity.isValidTrajectory = remote.ValidTrajectory;
        entity.isLandInbounds = remote.LandInbounds;
        // The clock tick is set last, to the snapshot tick; Execute compares it with the tick it
        // saved beforehand.
        entity.clock.Tick = remote.SimulationTick;
    }


    /// <summary>
    /// Network callback: copies the snapshot's fields into a new remote-state entity instead of
    /// holding on to the passed component.
    /// </summary>
    private void CreateBallState(BallRemoteStateComponent ballRemoteState)
    {
        _remoteContext.CreateEntity().AddBallRemoteState(ballRemoteState.Id, ballRemoteState.HasOwner,
            ballRemoteState.OwnerId, ballRemoteState.SimulationTick, ballRemoteState.IsInGame,
            ballRemoteState.HasFlightState, ballRemoteState.Flying, ballRemoteState.ServeThrowing,
            ballRemoteState.Serving, ballRemoteState.ValidTrajectory, ballRemoteState.LandInbounds,
            ballRemoteState.InitialVelocity, ballRemoteState.InitialPosition, ballRemoteState.ParametricTime,
            ballRemoteState.TimeSinceStrokeBegin, ballRemoteState.Gravity, ballRemoteState.Power,
            ballRemoteState.Restitution, ballRemoteState.TerminalVelocity, ballRemoteState.StrokeContact,
            ballRemoteState.TicksFromInitialPosition, ballRemoteState.StrokeTick, ballRemoteState.StrokePoint,
            ballRemoteState.ScoreVariables, ballRemoteState.Score, ballRemoteState.ScoreSpeed,
            ballRemoteState.ScoreDistance, ballRemoteState.ScoreHeight, ballRemoteState.ScoreHandicapTime,
            ballRemoteState.StrokeCollision, ballRemoteState.CollisionPlayerId, ballRemoteState.CollisionBallId);
    }

    /// <summary>
    /// Returns true on disagreement: flight state present on only one side, both present with a
    /// different initial position or velocity, or a mismatch in stroke contact or land-inbounds.
    /// Parametric time, score and owner are not compared.
    /// </summary>
    private bool CompareBall(BallRemoteStateComponent remoteBall, HistoryEntity entity)
    {
        BallComponent ball = entity.ball;
        var equals = !(remoteBall.HasFlightState ^ entity.hasFlightState) && (!remoteBall.HasFlightState
                                                                              || remoteBall.InitialPosition ==
                                                                              entity.flightState.InitialPosition &&
                                                                              remoteBall.InitialVelocity == entity
                                                                                  .flightState.InitialVelocity);
        return (remoteBall.StrokeContact != entity.hasStrokeContact
                || !(remoteBall.LandInbounds == entity.isLandInbounds)
               )
               || !equals;
    }
}
