/// <summary>
/// Copies the state of a player entity, a ball entity or a game-state entity into a new
/// remote-state component, stamped with the tick of the entity's clock. Most optional components
/// become a bool presence flag, and their fields are copied only when that flag is true, so a
/// reader must check the flag before using them. Components read without a check (clock, player,
/// team, position, speed, ballScore, rallyCounter, score) are expected to be present on the entity.
/// The three builders share no state and can be called in any order.
/// </summary>
public static class RemoteStateUtil
{
	/// <summary>
	/// Fields guarded by a has* check are written only inside that branch, so when a component is
	/// absent they keep whatever a new PlayerRemoteStateComponent holds; the matching bool (Moving,
	/// BallReception, Stamina and so on) tells which groups are meaningful.
	/// </summary>
	public static PlayerRemoteStateComponent CreatePlayerRemoteState(GameContext gameContext, GameEntity entity)
	{
		ClockComponent clockComponent = entity.clock;
		PlayerRemoteStateComponent playerState = new PlayerRemoteStateComponent();
        // The explicit cast to short narrows the id, so the id must fit in 16 bits to arrive
        // intact.
        playerState.Id = (short)entity.player.Id;
        playerState.LastInputPosition = entity.player.LastInputPosition;
        playerState.SimulationTick = clockComponent.Tick;
        playerState.Team = entity.team.Team;
        playerState.Moving = entity.hasMovement;
        if(entity.hasMovement)
        {
            playerState.ParametricInitialPosition = entity.movement.ParametricInitialPosition;
            playerState.ParametricTime = entity.movement.ParametricTime;
            playerState.MovementTargetPosition = entity.movement.TargetPosition;
            playerState.MovementSpeed = entity.movement.Speed;
        }
        playerState.Position = entity.position.Position;
        playerState.Speed = entity.speed.Value;
        playerState.BallReception = entity.hasBallReception;
        if(entity.hasBallReception)
        {
            playerState.ReceivePosition = entity.ballReception.Position;
        }
        playerState.LetReception = entity.hasLetReception;
        if(entity.hasLetReception)
        {
            playerState.LetReceptionTimeLeft = entity.letReception.TimeLeft;
            playerState.LetReceptionPosition = entity.letReception.Position;
        }
        playerState.WaitingRecoverTime = entity.hasRecoverTime;
        if(entity.hasRecoverTime)
        {
            playerState.InitialRecoverTime = entity.recoverTime.InitialDuration;
            playerState.RecoverTimeLeft = entity.recoverTime.TimeLeft;
        }
        playerState.WaitingResponseTime = entity.hasResponseTime;
        if(entity.hasResponseTime)
        {
            playerState.InitialResponseTime = entity.responseTime.InitialDuration;
            playerState.ResponseTimeLeft = entity.responseTime.TimeLeft;
        }
        // Unlike the other optional parts, time surplus has no presence flag: -1 marks its
        // absence, so a real surplus of -1 can't be told apart from none.
        playerState.TimeSurplus = entity.hasTimeSurplus ? entity.timeSurplus.TimeSurplus : -1;
        playerState.Jogging = entity.isJogging;
        playerState.MovementHandicap = entity.hasMovementHandicap;
        if(entity.hasMovementHandicap)
        {
            playerState.MovementHandicapValue = entity.movementHandicap.Value;
        }
        playerState.Stamina = entity.hasStamina;
        if(entity.hasStamina)
        {
            playerState.StaminaMaxValue = entity.stamina.MaxValue;
            playerState.StaminaCurrentValue = entity.stamina.CurrentValue;
            playerState.StaminaRallyValue = entity.stamina.RallyValue;
        }
        // These is* flags are copied directly, with no accompanying fields.
        playerState.LockedMovement = entity.isLockedMovement;
        playerState.Stroker = entity.isStroker;
        playerState.Receiver = entity.isReceiver;
        playerState.Serving = entity.isServing;
        // Serving and Server differ: Serving copies the isServing flag, while Server reflects the
        // server component, whose TimesTried becomes ServeCount.
        playerState.Server = entity.hasServer;
        if(entity.hasServer)
        {
            playerState.ServeCount = entity.server.TimesTried;
        }
        playerState.Stroking = entity.hasStroking;
        if(entity.hasStroking)
        {
            playerState.StrokeStartTick = entity.stroking.StartTick;
            playerState.StrokeType = entity.stroking.StrokeType;
            playerState.StrokeInitialVelocity = entity.stroking.InitialVelocity;
        }
        playerState.Stroked = entity.isStroked;
        playerState.TimeToOpponentStrike = entity.hasTimeToOpponentStrike;
        if(entity.hasTimeToOpponentStrike)
        {
            playerState.TimeToOpponentStrikeValue = entity.timeToOpponentStrike.Value;
        }
        playerState.IsFastAutomaticWalker = entity.isBotFastAutomaticWalk;
        playerState.HandicappedReach = entity.isHandicappedReach;
        playerState.PowerDump = entity.isPowerDump;
        playerState.StrokeContact = entity.hasStrokeContact;
        if(entity.hasStrokeContact)
        {
            playerState.TicksFromInitialPosition = entity.strokeContact.TicksFromInitialPosition;
            playerState.StrokeTick = entity.strokeContact.StrokeTick;
            playerState.StrokePoint = entity.strokeContact.StrokePoint;
            playerState.ScoreVariables = entity.strokeContact.ScoreVariables;
        }

        playerState.ShowEmoji = entity.hasEmoji;
        if (entity.hasEmoji)
        {
            playerState.EmojiId = entity.emoji.EmojiId;
        }

        return playerState;
    }

    /// <summary>
    /// Builds a ball snapshot; gravity, power, terminal velocity, restitution and the initial
    /// velocity and position are copied only with a flight state, while clock and ballScore are
    /// read unconditionally and must be present.
    /// </summary>
    public static BallRemoteStateComponent CreateBallRemoteState(GameEntity entity)
	{
        BallComponent ballComponent = entity.ball;
        BallRemoteStateComponent ballState = new BallRemoteStateComponent();
        ballState.Id = (short)ballComponent.Id;
        ballState.SimulationTick = entity.clock.Tick;
        ballState.IsInGame = entity.isInGame;
        
		ballState.ParametricTime = ballComponent.ParametricTime;
		ballState.TimeSinceStrokeBegin = ballComponent.ParametricTime;
		ballState.HasFlightState = entity.hasFlightState;
		if (entity.hasFlightState)
		{
			ballState.Gravity = entity.flightState.Constants.Gravity;
			ballState.Power = entity.flightState.Constants.Power;
			ballState.Restitution = entity.flightState.Restitution;
			ballState.TerminalVelocity = entity.flightState.Constants.TerminalVelocity;
			ballState.InitialVelocity = entity.flightState.InitialVelocity;
			ballState.InitialPosition = entity.flightState.InitialPosition;
		}

		// Serving, ValidTrajectory and LandInbounds are flags copied as plain bools.
		ballState.Serving = entity.isServing;
		ballState.ValidTrajectory = entity.isValidTrajectory;
		ballState.LandInbounds = entity.isLandInbounds;
		ballState.StrokeContact = entity.hasStrokeContact;
		if (entity.hasStrokeContact)
		{
			ballState.TicksFromInitialPosition = entity.strokeContact.TicksFromInitialPosition;
			ballState.StrokeTick = entity.strokeContact.StrokeTick;
			ballState.StrokePoint = entity.strokeContact.StrokePoint;
			ballState.ScoreVariables = entity.strokeContact.ScoreVariables;
		}

		ballState.Score = entity.ballScore.Score;
		ballState.ScoreSpeed = entity.ballScore.ScoreSpeed;
		ballState.ScoreDistance = entity.ballScore.ScoreDistance;
		ballState.ScoreHeight = entity.ballScore.ScoreHeight;
		ballState.ScoreHandicapTime = entity.ballScore.ScoreHandicapTime;
		
		ballState.StrokeCollision = entity.hasStrokeCollision;
		if (entity.hasStrokeCollision)
		{
			ballState.CollisionPlayerId = entity.strokeCollision.PlayerId;
			ballState.CollisionBallId = entity.strokeCollision.BallId;
		}

        // OwnerId is narrowed to short in the same way as Id, and is written only when HasOwner is
        // true.
        ballState.HasOwner = entity.hasOwner;
		if (entity.hasOwner)
        {
            ballState.OwnerId = (short)entity.owner.Id;
        }

        return ballState;
    }

    /// <summary>
    /// Builds a snapshot of the match-level entity, mixing presence flags with fallback values:
    /// ScoringTeam and WinnerTeam fall back to 0, ServerId and ServingTimesTried to -1, when their
    /// component is missing.
    /// </summary>
    public static GameStateRemoteStateComponent CreateGameStateRemoteState(GameStateEntity entity)
	{
        GameStateRemoteStateComponent gameState = new GameStateRemoteStateComponent();

        gameState.SimulationTick = entity.clock.Tick;

        gameState.Serve = entity.hasServe;
        if(entity.hasServe)
        {
            gameState.ServeServerId = entity.serve.ServerId;
            gameState.ServeDuration = entity.serve.TicksDuration;
        }

        gameState.Point = entity.hasPoint;
        gameState.ScoringTeam = entity.hasPoint ? entity.point.ScoringTeam : 0;

        gameState.Fault = entity.isFault;
        // Let comes either from the isLet flag itself or from a retry serve marked IsLet; for
        // example, isLet false with retryServe.IsLet true still reports a let.
        gameState.Let = entity.isLet || (entity.hasRetryServe && entity.retryServe.IsLet);

        gameState.OfficialReview = entity.isOfficialReview;
        gameState.Intermission = entity.isIntermission;
        gameState.Cleared = entity.isCleared;

        gameState.GameEnded = entity.hasEndGame;
        gameState.WinnerTeam = entity.hasEndGame ? entity.endGame.Winner : 0;
        // Rally count and both team scores are read without a check, so the game-state entity must
        // always hold rallyCounter and score components.
        gameState.Rally = entity.rallyCounter.Rally;
        gameState.StartRally = entity.hasStartRally;
        gameState.ServerId = entity.hasStartRally ? entity.startRally.ServerId : -1;
        gameState.RetryServe = entity.hasRetryServe;
        gameState.ServingTimesTried = entity.hasRetryServe ? entity.retryServe.TimesTried : -1;

        gameState.ScoreTeamA = entity.score.ScoreTeamA;
        gameState.ScoreTeamB = entity.score.ScoreTeamB;

        gameState.FixedTimer = entity.hasFixedTimer;
        // TimerTicks is only meaningful while FixedTimer is true.
        if (entity.hasFixedTimer)
        {
            gameState.TimerTicks = entity.fixedTimer.Ticks;
		}

        return gameState;
    }
}
