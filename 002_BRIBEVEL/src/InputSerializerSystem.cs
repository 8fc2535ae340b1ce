/*
 * Sends each local player's pending inputs to the server. For every entity with both Player and
 * Local, it looks up input entities of seven kinds indexed by that player's id and logs each one.
 * It wraps each input in a message component tagged with its InputMessageType and sends them all
 * together as one InputMessage. Kinds are appended in a fixed order: emoji, forfeit, stroke, move,
 * throw, receive-ball, then time-to-opponent-strike. This system leaves the input entities in
 * place.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine.Networking;

public class InputSerializerSystem : IExecuteSystem
{
	readonly IGameplayClient _client;
	readonly InputContext _inputContext;
	readonly GameContext _gameContext;

	readonly IGroup<GameEntity> _localPlayerGroup;

	/// <summary>
	/// The InputContext arrives as remoteContext and is kept as _inputContext; it is the only
	/// source of inputs read here.
	/// </summary>
	public InputSerializerSystem(IGameplayClient client, GameContext gameContext, InputContext remoteContext)
	{
		_client = client;
		_inputContext = remoteContext;
		_gameContext = gameContext;
		_localPlayerGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Player, GameMatcher.Local));
	}

	public void Execute()
	{
		foreach (var player in _localPlayerGroup)
		{
			var playerId = player.player.Id;
			// A fresh list for each player keeps every InputMessage limited to a single player's
			// inputs.
			var messages = new List<KeyValuePair<InputMessageType, MessageBase>>();
			// Lookups are by owner id, and the outer loop covers only local players, so only local
			// players' inputs are serialized here.
			foreach (var entity in _inputContext.GetEntitiesWithEmojiInput(playerId))
			{
				Logger.Log($"Send emoji input for player {entity.emojiInput.OwnerId} id: {entity.emojiInput.EmojiId} at sim tick {entity.emojiInput.SimulationTick}");
				var emojiInput = entity.emojiInput;
				messages.Add(new KeyValuePair<InputMessageType, MessageBase>(InputMessageType.EmojiInput, new EmojiInputComponent(emojiInput)));
			}

			foreach (var entity in _inputContext.GetEntitiesWithForfeitInput(playerId))
			{
				Logger.Log($"Send forfeit input for player {entity.forfeitInput.OwnerId} at sim tick {entity.forfeitInput.SimulationTick}");
				var forfeitInput = entity.forfeitInput;
				messages.Add(new KeyValuePair<InputMessageType, MessageBase>(InputMessageType.ForfeitInput, new ForfeitInputComponent(forfeitInput)));
			}

			foreach (var entity in _inputContext.GetEntitiesWithStrokeInput(playerId))
			{
				Logger.Log($"Send stroke input for player {entity.strokeInput.OwnerId} at sim tick {entity.strokeInput.SimulationTick} initialVelocity: {entity.strokeInput.InitialVelocity}");
				var strokeInput = entity.strokeInput;
				messages.Add(new KeyValuePair<InputMessageType, MessageBase>(InputMessageType.StrokeInput, new StrokeInputComponent(strokeInput)));
			}

			foreach (var entity in _inputContext.GetEntitiesWithMoveInput(playerId))
			{
				Logger.Log($"Send movement input for player {entity.moveInput.OwnerId} at sim tick {entity.moveInput.SimulationTick} for rally: {entity.moveInput.Rally} going to pos: {entity.moveInput.Position}");
				var moveInput = entity.moveInput;
				messages.Add(new KeyValuePair<InputMessageType, MessageBase>(InputMessageType.MoveInput, new MoveInputComponent(moveInput)));
			}

			foreach (var entity in _inputContext.GetEntitiesWithThrowInput(playerId))
			{
				Logger.Log($"Send throw input for player {entity.throwInput.OwnerId} at sim tick {entity.throwInput.SimulationTick}");
				var throwInput = entity.throwInput;
				messages.Add(new KeyValuePair<InputMessageType, MessageBase>(InputMessageType.ThrowInput, new ThrowInputComponent(throwInput)));
			}

			foreach (var entity in _inputContext.GetEntitiesWithReceiveBallInput(playerId))
			{
				Logger.Log($"Send receiveBall input for player {entity.receiveBallInput.OwnerId} at sim tick {entity.receiveBallInput.SimulationTick}");
				var receiveBallInput = entity.receiveBallInput;
				messages.Add(new KeyValuePair<InputMessageType, MessageBase>(InputMessageType.ReceiveBallInput, new ReceiveBallInputComponent(receiveBallInput)));
			}

			foreach (var entity in _inputContext.GetEntitiesWithTimeToOpponentStrikeInput(playerId))
			{
				Logger.Log($"Send TimeToOpponentStrikeInput input for player {entity.timeToOpponentStrikeInput.OwnerId} at sim tick {entity.timeToOpponentStrikeInput.SimulationTick}");
				var timeToOpponentStrikeInput = entity.timeToOpponentStrikeInput;
				messages.Add(new KeyValuePair<InputMessageType, MessageBase>(InputMessageType.TimeToOpponentStrikeInput, new TimeToOpponentStrikeInputComponent(timeToOpponentStrikeInput)));
			}

			// A player with no pending inputs sends no message for that Execute.
			if (messages.Count > 0)
			{
				_client.SendInputs(new InputMessage(messages));
			}
		}
	}
}
