using System.Collections.Generic;
using UnityEngine.Networking;

/// <summary>
/// One client frame's inputs, each with its type, in the order they were taken. On the wire: an
/// int count, then per input its type as a short and the input's own fields, as in a replay.
/// </summary>
public class InputMessage : MessageBase
{
	public List<KeyValuePair<InputMessageType, MessageBase>> Inputs;

	public InputMessage()
	{
		Inputs = new List<KeyValuePair<InputMessageType, MessageBase>>();
	}

	public InputMessage(List<KeyValuePair<InputMessageType, MessageBase>> inputs)
	{
		Inputs = inputs;
	}

	public override void Serialize(NetworkWriter writer)
	{
		writer.Write(Inputs.Count);
		foreach (var input in Inputs)
		{
			writer.Write((short)input.Key);
			writer.Write(input.Value);
		}
	}

	/// <summary>
	/// An input of unknown type ends the reading, since its length is not known.
	/// </summary>
	public override void Deserialize(NetworkReader reader)
	{
		int count = reader.ReadInt32();
		Inputs = new List<KeyValuePair<InputMessageType, MessageBase>>(count);
		for (int i = 0; i < count; i++)
		{
			var type = (InputMessageType)reader.ReadInt16();
			MessageBase message;
			switch (type)
			{
				case InputMessageType.MoveInput:
					message = reader.ReadMessage<MoveInputComponent>();
					break;
				case InputMessageType.StrokeInput:
					message = reader.ReadMessage<StrokeInputComponent>();
					break;
				case InputMessageType.ThrowInput:
					message = reader.ReadMessage<ThrowInputComponent>();
					break;
				case InputMessageType.ReceiveBallInput:
					message = reader.ReadMessage<ReceiveBallInputComponent>();
					break;
				case InputMessageType.TimeToOpponentStrikeInput:
					message = reader.ReadMessage<TimeToOpponentStrikeInputComponent>();
					break;
				case InputMessageType.EmojiInput:
					message = reader.ReadMessage<EmojiInputComponent>();
					break;
				case InputMessageType.ForfeitInput:
					message = reader.ReadMessage<ForfeitInputComponent>();
					break;
				default:
					return;
			}
			Inputs.Add(new KeyValuePair<InputMessageType, MessageBase>(type, message));
		}
	}
}
