/*
 * Records snapshots of local players' state into the history context. For each Clockable local
 * player, it finds that player's latest history entry. It writes a new entry stamped with the
 * current clock tick only when none exists or Compare reports a change. A snapshot copies player,
 * speed and flag state plus whichever optional components are present.
 */
using Entitas;

public class PlayerHistoryWriterSystem : IExecuteSystem
{
	readonly GameContext _gameContext;
	readonly HistoryContext _historyContext;
	readonly IGroup<GameEntity> _playerGroup;
	readonly InputContext _inputContext;

	public PlayerHistoryWriterSystem(GameContext gameContext, HistoryContext historyContext, InputContext inputContext)
	{
		_gameContext = gameContext;
		_historyContext = historyContext;
		_inputContext = inputContext;
		// Only local players marked Clockable are written, for example while
		// FastForwardPlayerSystem runs its tick loop.
		_playerGroup = _gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Player, GameMatcher.Local, GameMatcher.Clockable));
	}

	public void Execute()
	{
		foreach (var entity in _playerGroup)
		{
			// Finds the latest snapshot; with ticks 10, 12, 12 the >= keeps whichever 12 is
			// enumerated last, and no entries leaves null.
			HistoryEntity maxTickHistory = null;
			foreach (var historyEntity in _historyContext.GetEntitiesWithHistory(entity.player.Id))
			{
				var tick = historyEntity.history.Tick;
				if (maxTickHistory == null || tick >= maxTickHistory.history.Tick)
					maxTickHistory = historyEntity;
			}

			// A missing snapshot always triggers a write, so a player's first pass records one.
			if (maxTickHistory == null || Compare(maxTickHistory, entity))
			{
				var historyEntity = _historyContext.CreateEntity();
				// Stamped with the player id and current clock tick; the clock is read without a
				// presence check.
				historyEntity.AddHistory(entity.player.Id, entity.clock.Tick);
				historyEntity.AddPlayer(entity.player.Id, entity.player.LastInputPosition);

                if (entity.hasMovement)
				    historyEntity.AddMovement(entity.movement.ParametricInitialPosition, entity.movement.ParametricTime, entity.movement.TargetPosition, entity.movement.Speed);

                // Speed is read unconditionally, so matched players are expected to have it.
                historyEntity.AddSpeed(entity.speed.Value);

                if (entity.hasResponseTime)
                    historyEntity.AddResponseTime(entity.responseTime.InitialDuration, entity.responseTime.TimeLeft);

                if (entity.hasRecoverTime)
					historyEntity.AddRecoverTime(entity.recoverTime.InitialDuration, entity.recoverTime.TimeLeft);

                if (entity.hasBallReception)
					historyEntity.AddBallReception(entity.ballReception.Position);
				
				if (entity.hasLetReception)
					historyEntity.AddLetReception(entity.letReception.TimeLeft, entity.letReception.Position);

                // Flags are always copied, so a snapshot also records that they are off.
                historyEntity.isJogging = entity.isJogging;

                if (entity.hasMovementHandicap)
					historyEntity.AddMovementHandicap(entity.movementHandicap.Value);

                if (entity.hasStamina)
					historyEntity.AddStamina(entity.stamina.MaxValue, entity.stamina.RallyValue, entity.stamina.CurrentValue);

                historyEntity.isReceiver = entity.isReceiver;
				historyEntity.isStroker = entity.isStroker;
				historyEntity.isServing = entity.isServing;

				if (entity.hasServer)
					historyEntity.AddServer(entity.server.TimesTried);

				historyEntity.isLockedMovement = entity.isLockedMovement;
				historyEntity.isPowerDump = entity.isPowerDump;
				
				if (entity.hasStroking)
				{
					historyEntity.AddStroking(entity.stroking.StartTick, entity.stroking.StrokeType, entity.stroking.InitialVelocity);
					// isStroked is only copied alongside Stroking; without it the new snapshot's
					// flag stays unset.
					historyEntity.isStroked = entity.isStroked;
				}

                if (entity.hasTimeToOpponentStrike)
                {
                    // Time-to-opponent-strike and emoji are stored as input components carrying
                    // the current tick and player id.
                    historyEntity.AddTimeToOpponentStrikeInput(entity.clock.Tick, entity.player.Id, entity.timeToOpponentStrike.Value);
                }
                
                if (entity.hasEmoji)
                {
                    historyEntity.AddEmojiInput(entity.clock.Tick, entity.player.Id, entity.emoji.EmojiId);   
                }
			}
		}
	}

	/// <summary>
	/// Returns true at the first difference found. Movement values are compared only when both
	/// sides have Movement, and only the initial position and target. Most other optional
	/// components are checked for presence only, so a change in stamina or a response time's
	/// TimeLeft alone does not cause a write.
	/// </summary>
	bool Compare(HistoryEntity historyEntity, GameEntity entity)
	{
        if (entity.hasMovement != historyEntity.hasMovement)
			return true;

        if (entity.hasMovement && historyEntity.hasMovement && entity.movement.ParametricInitialPosition != historyEntity.movement.ParametricInitialPosition)
			return true;

        if (entity.hasMovement && historyEntity.hasMovement && entity.movement.TargetPosition != historyEntity.movement.TargetPosition)
			return true;

        if (entity.hasResponseTime != historyEntity.hasResponseTime)
			return true;

        if (entity.hasRecoverTime != historyEntity.hasRecoverTime)
			return true;

        if (entity.hasLetReception != historyEntity.hasLetReception)
			return true;

        if (entity.isJogging != historyEntity.isJogging)
			return true;

		if (entity.hasMovementHandicap != historyEntity.hasMovementHandicap)
			return true;

		if (entity.isReceiver != historyEntity.isReceiver)
			return true;

		if (entity.isStroker != historyEntity.isStroker)
			return true;

        if (entity.isServing != historyEntity.isServing)
			return true;

		if (entity.hasServer != historyEntity.hasServer)
			return true;

		if (entity.isLockedMovement != historyEntity.isLockedMovement)
			return true;

		if (entity.hasStroking != historyEntity.hasStroking)
			return true;

		if (entity.isStroked != historyEntity.isStroked)
			return true;

		// Any pending stroke, time-to-opponent-strike or forfeit input for this player in the
		// input context forces a write regardless of state.
		if (_inputContext.GetEntitiesWithStrokeInput(entity.player.Id).Count > 0)
			return true;
		
		if (_inputContext.GetEntitiesWithTimeToOpponentStrikeInput(entity.player.Id).Count > 0)
			return true;
		
		if (_inputContext.GetEntitiesWithForfeitInput(entity.player.Id).Count > 0)
			return true;
		
		if (entity.hasEmoji != historyEntity.hasEmoji)
			return true;
		
		// Emoji values are compared against the snapshot's own Emoji component, checking ShowEmoji
		// and then EmojiId.
		if (entity.hasEmoji && historyEntity.hasEmoji && entity.emoji.ShowEmoji != historyEntity.emoji.ShowEmoji)
			return true;
		
		if (entity.hasEmoji && historyEntity.hasEmoji && entity.emoji.EmojiId != historyEntity.emoji.EmojiId)
			return true;
		
		// No difference found: the latest snapshot already matches, so no entry is added this
		// tick.
		return false;
	}
}
