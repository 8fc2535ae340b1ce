/// <summary>
/// Contains all systems related to history in the Player Input domain,
/// ready to be written on the server side.
/// </summary>
public class ServerInputHistoryWriterSystems : Feature
{
    #region Lifecycle

    /// <summary>
    /// Groups the seven input history writers under one feature. Each writer gets the same history,
    /// input and game contexts, and they execute in the order added, from move to forfeit.
    /// </summary>
    public ServerInputHistoryWriterSystems(
        Contexts contexts) : base("Server Input History Writer Systems")
    {
        // Each writer reacts to a single input kind, so every kind written to history needs its
        // own entry here.
        Add(new ServerMoveInputHistoryWriterSystem(
            contexts.history, contexts.input, contexts.game));
        Add(new ServerStrokeInputHistoryWriterSystem(
            contexts.history, contexts.input, contexts.game));
        Add(new ServerThrowInputHistoryWriterSystem(
            contexts.history, contexts.input, contexts.game));
        Add(new ServerReceiveBallInputHistoryWriterSystem(
            contexts.history, contexts.input, contexts.game));
        Add(new ServerTimeToOpponentStrikeInputHistoryWriterSystem(
            contexts.history, contexts.input, contexts.game));
        Add(new ServerEmojiInputHistoryWriterSystem(
            contexts.history, contexts.input, contexts.game));
        Add(new ServerForfeitInputHistoryWriterSystem(
            contexts.history, contexts.input, contexts.game));
    }

    #endregion
}
