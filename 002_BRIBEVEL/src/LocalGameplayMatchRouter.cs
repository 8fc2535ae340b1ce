/*
 * Runs the server side of a local match by turning messages received from an IGameplayServer into
 * calls on a GameplayMatchServer. The constructor registers one handler per gameplay message type,
 * plus connect and disconnect callbacks. The finalizer removes them again. Setup supplies the
 * match server that every handler forwards to. Until Setup runs, _matchServer is null, so
 * SetMatchEndHandler, AddBots and any incoming message need Setup to have been called first.
 * Outgoing traffic takes the reverse path: SendMessage passes straight through to the server.
 */
using UnityEngine.Networking;

public class LocalGameplayMatchRouter : IGameplayMatchRouter
{
    private IGameplayServer _server;
    private GameplayMatchServer _matchServer;

    /// <summary>
    /// Handlers are keyed by message type, so each GameplayMsg value reaches exactly one method
    /// here.
    /// </summary>
    public LocalGameplayMatchRouter(IGameplayServer server)
    {
        _server = server;
		
        _server.RegisterHandler(GameplayMsg.JoinMatch, ReceivedJoinMatch);
        _server.RegisterHandler(GameplayMsg.JoinSpectatorMatch, ReceivedJoinSpectatorMatch);
        _server.RegisterHandler(GameplayMsg.PreparingMatch, ReceivedPreparingMatch);
        _server.RegisterHandler(GameplayMsg.ReadyForMatch, ReceivedReadyForMatch);
        _server.RegisterHandler(GameplayMsg.Input, ReceivedInputs);

        _server.OnConnectedHandler += OnPlayerConnected;
        _server.OnDisconnectedHandler += OnPlayerDisconnected;
    }

    /// <summary>
    /// The handlers and events are detached only when the garbage collector finalizes this object,
    /// not at any fixed point in the match.
    /// </summary>
    ~LocalGameplayMatchRouter()
    {
        _server.UnregisterHandler(GameplayMsg.JoinMatch);
        _server.UnregisterHandler(GameplayMsg.JoinSpectatorMatch);
        _server.UnregisterHandler(GameplayMsg.PreparingMatch);
        _server.UnregisterHandler(GameplayMsg.ReadyForMatch);
        _server.UnregisterHandler(GameplayMsg.Input);

        _server.OnConnectedHandler -= OnPlayerConnected;
        _server.OnDisconnectedHandler -= OnPlayerDisconnected;
    }

    public void Setup(GameplayMatchServer matchServer)
    {
        _matchServer = matchServer;
    }

    /// <summary>
    /// Adds to the match server's end-of-match event rather than replacing it. Calling this twice
    /// subscribes the handler twice.
    /// </summary>
    public void SetMatchEndHandler(ILocalRouterMatchEndHandler matchEndHandler)
    {
        _matchServer.OnMatchEndedHandler += matchEndHandler.MatchEnded;
    }

    public void SendMessage(short msgType, MessageBase message, params int[] connectionIds)
    {
        _server.Send(msgType, message, connectionIds);
    }

    /// <summary>
    /// Bots join through the same AddConnection path as real clients. The difference is that the
    /// access token comes from the matchmaking data, keyed by BotId, and the connection comes from
    /// the pool's bot factory instead of an incoming message.
    /// </summary>
    public void AddBots(ServerMatchmakingData serverData)
    {
        foreach (BotProfile p in serverData.BotProfiles)
        {
            string accessToken = serverData.GetAccessTokens()[p.BotId];
            INetworkConnection client = _server.ConnectionPool.CreateBotConnection();
            _matchServer.AddConnection(accessToken, client);
        }
    }
    
    #region Handlers

    /// <summary>
    /// The client's access token and its transport connection are handed together to the match
    /// server, which decides how that connection joins.
    /// </summary>
    private void ReceivedJoinMatch(INetworkMessage msg)
    {
        INetworkConnection connection = msg.conn;
        JoinMatchMessage message = msg.ReadMessage<JoinMatchMessage>();
        string accessToken = message.AccessToken;

        _matchServer.AddConnection(accessToken, connection);
    }
    
    private void ReceivedJoinSpectatorMatch(INetworkMessage msg)
    {
        INetworkConnection connection = msg.conn;
        JoinSpectatorMessage message = msg.ReadMessage<JoinSpectatorMessage>();

        _matchServer.AddSpectatorConnection(connection);
    }

    private void ReceivedPreparingMatch(INetworkMessage msg)
    {
        int connectionId = msg.conn.connectionId;

        _matchServer.PreparingMatch(connectionId);
    }

    /// <summary>
    /// The payload is read as an empty message and passed on together with the sender's connection.
    /// </summary>
    private void ReceivedReadyForMatch(INetworkMessage msg)
    {
        NullMessage readyForMatchMessage = msg.ReadMessage<NullMessage>();

        _matchServer.ReceivedReadyForMatch(readyForMatchMessage, msg.conn);
    }
    
    private void ReceivedInputs(INetworkMessage msg)
    {
        InputMessage message = msg.ReadMessage<InputMessage>();

        _matchServer.ReceivedInputs(message);
    }
    
    void OnPlayerConnected(INetworkConnection connection)
    {
        Logger.Log("LocalGameplayMatchRouter: OnConnected " + connection.connectionId);
    }

    void OnPlayerDisconnected(INetworkConnection connection)
    {
        Logger.Log("LocalGameplayMatchRouter: OnDisconnected " + connection.connectionId);
        
        // Dropping the connection from the match server follows the log line, so every disconnect
        // reaches the match.
        _matchServer.RemoveConnection(connection);
    }
    
    #endregion
}
