/*
 * Groups the six client history writers into one feature, and each one gets the same history and
 * input contexts. They run in the order added, so within a frame move inputs are copied first and
 * forfeit inputs last.
 */
using Entitas;

/// <summary>
/// Registers the client's input history writers.
/// </summary>
public class ClientInputHistoryWriterSystems : Feature
{
	public ClientInputHistoryWriterSystems(Contexts contexts) : 
		base("Client Input History Writer Systems")
	{
		Add(new ClientMoveInputHistoryWriterSystem(contexts.history, contexts.input));
		Add(new ClientStrokeInputHistoryWriterSystem(contexts.history, contexts.input));
		Add(new ClientThrowInputHistoryWriterSystem(contexts.history, contexts.input));
		Add(new ClientReceiveBallInputHistoryWriterSystem(contexts.history, contexts.input));
		Add(new ClientEmojiInputHistoryWriterSystem(contexts.history, contexts.input));
		Add(new ClientForfeitInputHistoryWriterSystem(contexts.history, contexts.input));
	}
}
