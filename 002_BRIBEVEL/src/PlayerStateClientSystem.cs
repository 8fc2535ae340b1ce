/*
 * Reconciles client-predicted player state with authoritative player states received from the
 * server. States arrive through a handler registered on the client and are queued as remote-state
 * entities. Each Execute takes, per player, the queued state with the lowest simulation tick and
 * compares it with the local history at that tick. If that record differs or is missing, the
 * player's components are overwritten with server values and its clock is rewound to the server
 * tick. Local players then get a FastForward covering the ticks to replay, and all of that
 * player's history is expired. Otherwise only records up to the server tick are expired. Either
 * way the remote state is flagged Processed.
 */
using System.Linq;
using Entitas;
using UnityEngine;

public class PlayerStateClientSystem : IExecuteSystem
{
	readonly IGameplayClient _client;
	readonly RemoteStateContext _remoteContext;
	readonly GameContext _gameContext;
	readonly HistoryContext _historyContext;

	readonly IGroup<GameEntity> _playersGroup;
	readonly IGroup<RemoteStateEntity> _remoteGroup;

	public PlayerStateClientSystem(IGameplayClient client, GameContext gameContext, RemoteStateContext remoteContext, HistoryContext historyContext)
	{
		_client = client;
		_gameContext = gameContext;
		_remoteContext = remoteContext;
		_historyContext = historyContext;

		_playersGroup = _gameContext.GetGroup(GameMatcher.Player);
		_remoteGroup = _remoteContext.GetGroup(RemoteStateMatcher.PlayerRemoteState);

		// Network callbacks only queue data: CreatePlayerState creates a remote-state entity, and
		// game entities are touched later, in Execute.
		_client.OnPlayerStateChange(CreatePlayerState);
	}

	/// <summary>
	/// The client handlers registered in the constructor are cleared only when this object is
	/// finalized, at a time chosen by the garbage collector; until then they stay registered.
	/// </summary>
	~PlayerStateClientSystem()
	{
		_client.ResetHandlers();
	}

	public void Execute()
	{
		// Only the lowest-tick state is handled for each player per Execute, so within one frame a
		// player's oldest queued state is the one applied.
		foreach (var c in _playersGroup)
		{
			var r = GetMinSimulationTickState(c);
			if (r != null)
			{
				ProcessRemoteState(c, r);
			}
		}
	}

	/// <summary>
	/// Returns this player's queued remote state with the smallest SimulationTick, or null when
	/// none is queued.
	/// </summary>
	RemoteStateEntity GetMinSimulationTickState(GameEntity clientEntity)
	{
		// The index is queried with the id cast to short, so the next line drops any entry whose
		// full Id differs from the player's Id.
		var remoteEntities = _remoteContext.GetEntitiesWithPlayerRemoteState((short)clientEntity.player.Id);
		remoteEntities.RemoveWhere(s => s.playerRemoteState.Id != clientEntity.player.Id);
		// Starting from int.MaxValue makes an empty set return null. With states at ticks 40, 35
		// and 38 the loop keeps 35, and the strict < keeps the first one enumerated when ticks
		// tie.
		var minTick = int.MaxValue;
		RemoteStateEntity minRemoteState = null;
		foreach (var remoteEntity in remoteEntities)
		{
			if (remoteEntity.playerRemoteState.SimulationTick < minTick)
			{
				minRemoteState = remoteEntity;
				minTick = remoteEntity.playerRemoteState.SimulationTick;
			}
		}

		return minRemoteState;
	}

	/// <summary>
	/// Checks the client's prediction against one server state; a mismatch or a missing record at
	/// the server tick forces an overwrite and replay.
	/// </summary>
	void ProcessRemoteState(GameEntity clientEntity, RemoteStateEntity remoteEntity)
	{
		var remoteState = remoteEntity.playerRemoteState;
		var id = remoteState.Id;
		// Read before any overwrite, because OverwritePlayerState sets clock.Tick to the server
		// tick; the gap between the two values is the replay length.
		var currentClientTick = clientEntity.clock.Tick;
		var needsReconciliation = false;
		var historyTickFound = false;
		foreach (var entity in _historyContext.GetEntitiesWithHistory(id))
		{
			var history = entity.history;
			// Records at exactly the server tick are compared. If several records share that tick,
			// each is compared and each can trigger an overwrite.
			var minTick = remoteState.SimulationTick;
			if (history.Tick == minTick)
			{
				historyTickFound = true;
				var differences = ComparePlayer(remoteState, entity);
				if (differences)
				{
					LogDiscrepancies(remoteState, entity);
					Logger.LogWarning($"Client(found tick): Overwrite player {id} history AT tick {remoteState.SimulationTick}");
					OverwritePlayerState(clientEntity, remoteState);
					needsReconciliation = true;
				}
			}

			//Expire earlier or equal history records
			if (history.Tick <= minTick)
			{
				// The server has confirmed state up to minTick, so these records are no longer
				// needed; HistoryCleanupSystem destroys expired entities.
				entity.isExpired = true;
			}
		}

		// With no record at the server tick, for example because it was already expired or was
		// never written, the client cannot verify its prediction and takes the server state as is.
		if (!historyTickFound)
		{
			//Couldn't find a matching history, overwrite and run simulation again to make sure we match
			Logger.LogWarning($"Client(didnt found tick, current: {clientEntity.clock.Tick}): Overwrite player {id} history TO tick {remoteState.SimulationTick}. frameCount: {Time.frameCount}");
			OverwritePlayerState(clientEntity, remoteState);
			needsReconciliation = true;
		}

		if (needsReconciliation)
		{
			// Any pending FastForward is dropped first. Only local players get a new one, so other
			// players stay at the server tick.
			if (clientEntity.hasFastForward)
				clientEntity.RemoveFastForward();
			if (clientEntity.isLocal)
			{
				// Example: the client was at tick 120 and the server state is for tick 100, so the
				// clock now reads 100 and FastForward gets 20 ticks. A server tick ahead of the
				// client, such as 130, clamps to 0.
				clientEntity.AddFastForward(Mathf.Max(currentClientTick - clientEntity.clock.Tick, 0));
				Logger.Log($"Add fast forward for player {clientEntity.player.Id} from tick {clientEntity.clock.Tick} to {currentClientTick}");
			}

			//Expire ALL history for unit to rerun from the first record
			foreach (var entity in _historyContext.GetEntitiesWithHistory(id))
			{
				entity.isExpired = true;
			}
		}
		else
		{
			Logger.Log($"Client and server player {remoteState.Id} are synchronized up to tick {remoteState.SimulationTick}");
		}

		// Set in both branches, so the state is marked as consumed whatever the outcome.
		remoteEntity.isProcessed = true;
	}

	/// <summary>
	/// Copies server values onto the game entity. Each optional component follows one pattern: when
	/// the server flag is set it is replaced (added if missing); otherwise it is removed, but only
	/// if present, so a removal never targets an absent component.
	/// </summary>
	void OverwritePlayerState(GameEntity entity, PlayerRemoteStateComponent remote)
	{
		// Player, position, speed, team and clock fields are assigned in place rather than through
		// Replace. The entity must already carry those components, and no replace events are
		// raised for these changes.
		entity.player.LastInputPosition = remote.LastInputPosition;

		//Ball reception
		if (remote.BallReception)
			entity.ReplaceBallReception(remote.ReceivePosition);
		else if (entity.hasBallReception)
			entity.RemoveBallReception();

		//Let reception
		if (remote.LetReception)
			entity.ReplaceLetReception(remote.LetReceptionTimeLeft, remote.LetReceptionPosition);
		else if (entity.hasLetReception)
			entity.RemoveLetReception();

		//Movement
		if (remote.Moving)
			entity.ReplaceMovement(remote.ParametricInitialPosition, remote.ParametricTime, remote.MovementTargetPosition, remote.MovementSpeed);
		else if (entity.hasMovement)
			entity.RemoveMovement();

		entity.position.Position = remote.Position;
		entity.speed.Value = remote.Speed;
		entity.team.Team = remote.Team;

		//Response time
		if (remote.WaitingResponseTime)
			entity.ReplaceResponseTime(remote.InitialResponseTime, remote.ResponseTimeLeft);
		else if (entity.hasResponseTime)
			entity.RemoveResponseTime();

		//Recover time
		if (remote.WaitingRecoverTime)
			entity.ReplaceRecoverTime(remote.InitialRecoverTime, remote.RecoverTimeLeft);
		else if (entity.hasRecoverTime)
			entity.RemoveRecoverTime();

		// TimeSurplus uses a negative value to mean absent: -1 removes the component, while 0
		// keeps it with value 0.
		if (remote.TimeSurplus >= 0f)
			entity.ReplaceTimeSurplus(remote.TimeSurplus);
		else if (entity.hasTimeSurplus)
			entity.RemoveTimeSurplus();

		entity.isJogging = remote.Jogging;

		//Movement Handicap
		if (remote.MovementHandicap)
			entity.ReplaceMovementHandicap(remote.MovementHandicapValue);
		else if (entity.hasMovementHandicap)
			entity.RemoveMovementHandicap();

		//Stamina
		if (remote.Stamina)
			entity.ReplaceStamina(remote.StaminaMaxValue, remote.StaminaRallyValue, remote.StaminaCurrentValue);
		else if (entity.hasStamina)
			entity.RemoveStamina();

		entity.isStroker = remote.Stroker;
		entity.isReceiver = remote.Receiver;
		entity.isServing = remote.Serving;
		entity.isLockedMovement = remote.LockedMovement;

		//Server
		if (remote.Server)
			entity.ReplaceServer(remote.ServeCount);
		else if (entity.hasServer)
			entity.RemoveServer();

		//Stroke
		if (remote.Stroking)
			entity.ReplaceStroking(remote.StrokeStartTick, remote.StrokeType, remote.StrokeInitialVelocity);
		else if (entity.hasStroking)
			entity.RemoveStroking();

		entity.isStroked = remote.Stroked;

		//MoveAndStrike
		if (remote.TimeToOpponentStrike)
			entity.ReplaceTimeToOpponentStrike(remote.TimeToOpponentStrikeValue);
		else if (entity.hasTimeToOpponentStrike)
			entity.RemoveTimeToOpponentStrike();
		//Powerdump
		entity.isHandicappedReach = remote.HandicappedReach;
		entity.isPowerDump = remote.PowerDump;

		// The clock is rewound to the server tick, and ProcessRemoteState measures the
		// fast-forward length from this value.
		entity.clock.Tick = remote.SimulationTick;

		entity.isBotFastAutomaticWalk = remote.IsFastAutomaticWalker;

		if (remote.StrokeContact)
			entity.ReplaceStrokeContact(remote.TicksFromInitialPosition, remote.StrokeTick, remote.StrokePoint, remote.ScoreVariables);

		else if (entity.hasStrokeContact)
			entity.RemoveStrokeContact();

		if (remote.ShowEmoji)
			entity.ReplaceEmoji(remote.ShowEmoji, remote.EmojiId);
		else if (entity.hasEmoji)
			entity.RemoveEmoji();
	}

	/// <summary>
	/// Handler passed to the client; it copies every field of the received component into a new
	/// remote-state entity. The arguments are positional, so their order must match the parameters
	/// of AddPlayerRemoteState. Same-typed fields placed wrongly would be swapped without a compile
	/// error.
	/// </summary>
	void CreatePlayerState(PlayerRemoteStateComponent remoteState)
	{
		_remoteContext.CreateEntity().AddPlayerRemoteState(
			remoteState.Id,
			remoteState.LastInputPosition,
			remoteState.SimulationTick,
			remoteState.Team,
			remoteState.Moving,
			remoteState.ParametricInitialPosition,
			remoteState.ParametricTime,
			remoteState.MovementTargetPosition,
			remoteState.MovementSpeed,
			remoteState.Position,
			remoteState.Speed,
			remoteState.BallReception,
			remoteState.ReceivePosition,
			remoteState.LetReception,
			remoteState.LetReceptionTimeLeft,
			remoteState.LetReceptionPosition,
			remoteState.TimeSurplus,
			remoteState.WaitingResponseTime,
			remoteState.InitialResponseTime,
			remoteState.ResponseTimeLeft,
			remoteState.WaitingRecoverTime,
			remoteState.InitialRecoverTime,
			remoteState.RecoverTimeLeft,
			remoteState.Jogging,
			remoteState.MovementHandicap,
			remoteState.MovementHandicapValue,
			remoteState.Stamina,
			remoteState.StaminaMaxValue,
			remoteState.StaminaCurrentValue,
			remoteState.StaminaRallyValue,
			remoteState.LockedMovement,
			remoteState.Stroker,
			remoteState.Receiver,
			remoteState.Serving,
			remoteState.Server,
			remoteState.ServeCount,
			remoteState.Score,
			remoteState.Stroking,
			remoteState.StrokeStartTick,
			remoteState.StrokeType,
			remoteState.StrokeInitialVelocity,
			remoteState.Stroked,
			remoteState.TimeToOpponentStrike,
			remoteState.TimeToOpponentStrikeValue,
			remoteState.IsFastAutomaticWalker,
			remoteState.HandicappedReach,
			remoteState.PowerDump,
			remoteState.StrokeContact,
			remoteState.TicksFromInitialPosition,
			remoteState.StrokeTick,
			remoteState.StrokePoint,
			remoteState.ScoreVariables,
			remoteState.ShowEmoji,
			remoteState.EmojiId);
	}

	/// <summary>
	/// Returns true when the history record differs from the server state in any checked field.
	/// Floats match within epsilon, while booleans and component presence must match exactly.
	/// Checks run in stages that return as soon as one finds a difference. Position, team, locked
	/// movement and stroke contact are not among the checked fields.
	/// </summary>
	bool ComparePlayer(PlayerRemoteStateComponent remotePlayer, HistoryEntity entity)
	{
		// Tolerance for float fields. Vectors compare squared distance against epsilon squared,
		// 4e-8, so positions 0.0001 apart match (1e-8) while positions 0.0003 apart differ (9e-8).
		float epsilon = 0.0002f;
		//Ball contact
		var diffBall = entity.hasBallReception != remotePlayer.BallReception ||
						(entity.hasBallReception && entity.ballReception.Position != remotePlayer.ReceivePosition);

		//Let reception
		var diffLet = entity.hasLetReception != remotePlayer.LetReception ||
						(entity.hasLetReception &&
						 (entity.letReception.Position != remotePlayer.LetReceptionPosition ||
						  Mathf.Abs(entity.letReception.TimeLeft - remotePlayer.LetReceptionTimeLeft) > epsilon));

		//Movement
		var diffMovement = entity.hasMovement != remotePlayer.Moving ||
						(entity.hasMovement && remotePlayer.Moving &&
						 (entity.movement.ParametricInitialPosition - remotePlayer.ParametricInitialPosition).sqrMagnitude > (epsilon * epsilon)) ||
						(entity.hasMovement && remotePlayer.Moving &&
						 (entity.movement.TargetPosition - remotePlayer.MovementTargetPosition).sqrMagnitude > (epsilon * epsilon)) ||
						(entity.hasMovement && remotePlayer.Moving &&
						 Mathf.Abs(entity.movement.ParametricTime - remotePlayer.ParametricTime) > epsilon) ||
						(entity.hasMovement && remotePlayer.Moving &&
						 Mathf.Abs(entity.movement.Speed - remotePlayer.MovementSpeed) > epsilon);

		// Speed is read unconditionally, so the history record must carry a speed component. For
		// the optional parts, this stage checks only presence, plus handicap and stamina values;
		// remaining values are checked later, when both sides have the component.
		var diffMisc = Mathf.Abs(entity.speed.Value - remotePlayer.Speed) > epsilon ||
					   entity.hasResponseTime != remotePlayer.WaitingResponseTime ||
					   entity.hasRecoverTime != remotePlayer.WaitingRecoverTime ||
					   entity.isJogging != remotePlayer.Jogging ||
					   entity.hasMovementHandicap != remotePlayer.MovementHandicap ||
					   (entity.hasMovementHandicap && Mathf.Abs(entity.movementHandicap.Value - remotePlayer.MovementHandicapValue) > epsilon) ||
					   entity.hasStamina != remotePlayer.Stamina ||
					   (entity.hasStamina &&
						(Mathf.Abs(entity.stamina.CurrentValue - remotePlayer.StaminaCurrentValue) > epsilon ||
						 Mathf.Abs(entity.stamina.RallyValue - remotePlayer.StaminaRallyValue) > epsilon ||
						 Mathf.Abs(entity.stamina.MaxValue - remotePlayer.StaminaMaxValue) > epsilon)) ||
					   entity.isReceiver != remotePlayer.Receiver ||
					   entity.isStroker != remotePlayer.Stroker ||
					   entity.isServing != remotePlayer.Serving ||
					   entity.hasServer != remotePlayer.Server ||
					   entity.hasStroking != remotePlayer.Stroking ||
					   entity.isStroked != remotePlayer.Stroked;

		//Main discrepancy
		if (diffMovement || diffBall || diffLet || diffMisc)
			return true;

		//Misc discrepancies
		if (entity.hasResponseTime && remotePlayer.WaitingResponseTime && Mathf.Abs(entity.responseTime.TimeLeft - remotePlayer.ResponseTimeLeft) > epsilon ||
			entity.hasRecoverTime && remotePlayer.WaitingRecoverTime && Mathf.Abs(entity.recoverTime.TimeLeft - remotePlayer.RecoverTimeLeft) > epsilon)
			return true;

		// As with TimeLeft just above, initial durations are checked only when both sides have the
		// component, since a presence mismatch has already returned true.
		if (entity.hasResponseTime && remotePlayer.WaitingResponseTime && Mathf.Abs(entity.responseTime.InitialDuration - remotePlayer.InitialResponseTime) > epsilon ||
			entity.hasRecoverTime && remotePlayer.WaitingRecoverTime && Mathf.Abs(entity.recoverTime.InitialDuration - remotePlayer.InitialRecoverTime) > epsilon)
			return true;
		var diffHandicappedReach = entity.isHandicappedReach != remotePlayer.HandicappedReach;
		var diffPowerDump = entity.isPowerDump != remotePlayer.PowerDump;
		// The history side is read from its timeToOpponentStrikeInput component and matched
		// against the server's TimeToOpponentStrike flag and value.
		var diffTimeToOpponentStrike = entity.hasTimeToOpponentStrikeInput != remotePlayer.TimeToOpponentStrike ||
		                               (entity.hasTimeToOpponentStrikeInput && remotePlayer.TimeToOpponentStrike && Mathf.Abs(entity.timeToOpponentStrikeInput.Value - remotePlayer.TimeToOpponentStrikeValue) > epsilon);

		if (diffHandicappedReach || diffPowerDump || diffTimeToOpponentStrike)
			return true;

		// An emoji difference counts only when the history record has an Emoji component; a server
		// emoji with none in history does not force reconciliation.
		var diffEmoji = entity.hasEmoji && (entity.emoji.ShowEmoji != remotePlayer.ShowEmoji || entity.emoji.EmojiId != remotePlayer.EmojiId);
		return diffEmoji;
	}

	/// <summary>
	/// Logs which fields differ, for diagnosis only; it does not affect the result. Several flags
	/// here use float.Epsilon or exact equality instead of epsilon, so a logged true can appear for
	/// a difference ComparePlayer tolerates.
	/// </summary>
	void LogDiscrepancies(PlayerRemoteStateComponent remotePlayer, HistoryEntity entity)
	{
		float epsilon = 0.0002f;
		//Ball contact
		var diffBall = entity.hasBallReception != remotePlayer.BallReception ||
						(entity.hasBallReception && entity.ballReception.Position != remotePlayer.ReceivePosition);

		//Let reception
		var diffLet = entity.hasLetReception != remotePlayer.LetReception ||
						(entity.hasLetReception && (
						 entity.letReception.Position != remotePlayer.LetReceptionPosition ||
						 (entity.letReception.TimeLeft != remotePlayer.LetReceptionTimeLeft)));
		// One line with a true or false flag per field; the detail lines below add local and
		// remote values for a subset of fields.
		Logger.Log($"<Full discrepancies> movement: {entity.hasMovement != remotePlayer.Moving}, initial: {entity.hasMovement && remotePlayer.Moving && (entity.movement.ParametricInitialPosition - remotePlayer.ParametricInitialPosition).sqrMagnitude > (epsilon * epsilon)}, target: {entity.hasMovement && remotePlayer.Moving && (entity.movement.TargetPosition - remotePlayer.MovementTargetPosition).sqrMagnitude > (epsilon * epsilon)}, paramTime: {entity.hasMovement && remotePlayer.Moving && Mathf.Abs(entity.movement.ParametricTime - remotePlayer.ParametricTime) > float.Epsilon}, vel: {entity.hasMovement && remotePlayer.Moving && Mathf.Abs(entity.movement.Speed - remotePlayer.MovementSpeed) > float.Epsilon}, speed: {Mathf.Abs(entity.speed.Value - remotePlayer.Speed) > epsilon}, response: {entity.hasResponseTime != remotePlayer.WaitingResponseTime}, recover: {entity.hasRecoverTime != remotePlayer.WaitingRecoverTime}, jog: {entity.isJogging != remotePlayer.Jogging}, handicap: {entity.hasMovementHandicap != remotePlayer.MovementHandicap || (entity.hasMovementHandicap && entity.movementHandicap.Value != remotePlayer.MovementHandicapValue)}, stamCurr: {entity.hasStamina && entity.stamina.CurrentValue != remotePlayer.StaminaCurrentValue}, stamRall: {entity.hasStamina && entity.stamina.RallyValue != remotePlayer.StaminaRallyValue}, stamMax: {entity.hasStamina && entity.stamina.MaxValue != remotePlayer.StaminaMaxValue}, receiver: {entity.isReceiver != remotePlayer.Receiver}, stroker: {entity.isStroker != remotePlayer.Stroker}, serving: {entity.isServing != remotePlayer.Serving}, server: {entity.hasServer != remotePlayer.Server}, stroking: {entity.hasStroking != remotePlayer.Stroking}, stroked: {entity.isStroked != remotePlayer.Stroked}, letRec: {diffLet}, ballRec: {diffBall}, responseLeft: {entity.hasResponseTime && remotePlayer.WaitingResponseTime && Mathf.Abs(entity.responseTime.TimeLeft - remotePlayer.ResponseTimeLeft) > float.Epsilon}, recoverLeft: {entity.hasRecoverTime && remotePlayer.WaitingRecoverTime && Mathf.Abs(entity.recoverTime.TimeLeft - remotePlayer.RecoverTimeLeft) > epsilon}, responseInit: {entity.hasResponseTime && remotePlayer.WaitingResponseTime && Mathf.Abs(entity.responseTime.InitialDuration - remotePlayer.InitialResponseTime) > float.Epsilon}, recoverInit: {entity.hasRecoverTime && remotePlayer.WaitingRecoverTime && Mathf.Abs(entity.recoverTime.InitialDuration - remotePlayer.InitialRecoverTime) > epsilon}, handicappedReach: {entity.isHandicappedReach != remotePlayer.HandicappedReach}, powerDump: {entity.isPowerDump != remotePlayer.PowerDump}");
		// Uses exact inequality, so even tiny stamina drift is printed, with three decimals.
		if (entity.hasStamina && entity.stamina.CurrentValue != remotePlayer.StaminaCurrentValue)
			Logger.Log($"local Stamina current: {entity.stamina.CurrentValue.ToString("F3")}, remote: {remotePlayer.StaminaCurrentValue.ToString("F3")}");

		// Detail lines for the movement vectors use the same squared-distance test as
		// ComparePlayer, so they appear only for differences it also counts.
		if (entity.hasMovement && remotePlayer.Moving)
		{
			var currDif = (entity.movement.ParametricInitialPosition - remotePlayer.ParametricInitialPosition).sqrMagnitude;
			if (Mathf.Abs(currDif) > (epsilon * epsilon))
			{
				Logger.Log(
					$"local ParametricInitialPosition: {entity.movement.ParametricInitialPosition.ToString("F3")}, remote: {remotePlayer.ParametricInitialPosition.ToString("F3")}, difference: {(entity.movement.ParametricInitialPosition - remotePlayer.ParametricInitialPosition).magnitude}");
			}
		}

		if (entity.hasMovement && remotePlayer.Moving)
		{
			var currDif = (entity.movement.TargetPosition - remotePlayer.MovementTargetPosition).sqrMagnitude;
			if (Mathf.Abs(currDif) > (epsilon * epsilon))
			{
				Logger.Log($"local TargetPosition: {entity.movement.TargetPosition.ToString("F3")}, remote: {remotePlayer.MovementTargetPosition.ToString("F3")}, difference: {(entity.movement.TargetPosition - remotePlayer.MovementTargetPosition).magnitude}");
			}
		}

		if (entity.hasResponseTime != remotePlayer.WaitingResponseTime)
			Logger.Log($"local WaitingResponseTime: {entity.hasResponseTime}, remote: {remotePlayer.WaitingResponseTime}");

		if (entity.hasRecoverTime != remotePlayer.WaitingRecoverTime)
			Logger.Log($"local WaitingRecoverTime: {entity.hasRecoverTime}, remote: {remotePlayer.WaitingRecoverTime}");

		// Recover-time values beyond epsilon are printed with their signed difference.
		if (entity.hasRecoverTime && remotePlayer.WaitingRecoverTime && Mathf.Abs(entity.recoverTime.InitialDuration - remotePlayer.InitialRecoverTime) > epsilon)
		{
			Logger.Log($"local InitialRecoverTime: {entity.recoverTime.InitialDuration}, remote: {remotePlayer.InitialRecoverTime}, difference: {entity.recoverTime.InitialDuration - remotePlayer.InitialRecoverTime}");
		}
		if (entity.hasRecoverTime && remotePlayer.WaitingRecoverTime && Mathf.Abs(entity.recoverTime.TimeLeft - remotePlayer.RecoverTimeLeft) > epsilon)
		{
			Logger.Log($"local RecoverTimeLeft: {entity.recoverTime.TimeLeft}, remote: {remotePlayer.RecoverTimeLeft}, difference: {entity.recoverTime.TimeLeft - remotePlayer.RecoverTimeLeft}");
		}
	}
}
