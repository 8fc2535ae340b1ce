/*
 * Routing state lives in two dictionaries: _matches by match id, and _connectionMatches by
 * connection id, which is filled on a successful join and cleared on disconnect or when the match
 * ends. The backend's CreateMatch and CreateFriendMatch events both reach CreateMatch and differ
 * only in which call reports the end of the match. Preparing, ready and input messages find their
 * match through _connectionMatches and are dropped when the connection has none, while the cheat
 * message is looked up by the match id it carries. EndMatch is where a match leaves both maps; it
 * runs once the end has been reported, on success or failure, or when the join timeout fires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJson;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

/// <summary>
/// Server-side router for a match server holding many matches: creates a match for each request
/// of the backend through the match factory, sends every message of a connection to the match it
/// joined, keeps the map state current and ends matches through the end-handler factory.
/// </summary>
public class GameplayMatchRouter : IGameplayMatchRouter
{
    private Scene _scene;
    private IGameplayMatchMapState _mapState;
    private IGameplayServer _server;
    private IGameplayMatchHandlerClient _handlerClient;
    private MatchFactory _matchFactory;
    private IServerMatchEndHandlerFactory _matchEndHandlerFactory;
    /// <summary>
    /// Handed unchanged to every GameplayMatchServer this router creates.
    /// </summary>
    private string _localHash;

    private IDictionary<string, GameplayMatchServer> _matches;
    private IDictionary<int, GameplayMatchServer> _connectionMatches;
    /// <summary>
    /// One generator supplies the seed passed to MatchDataFactory for each new match.
    /// </summary>
    private System.Random _random;

    /// <summary>
    /// Raised after a match has ended and been removed.
    /// </summary>
    public event Action OnMatchEnded;

    public GameplayMatchRouter(Scene scene, IGameplayMatchMapState mapState, IGameplayServer server,
        IGameplayMatchHandlerClient handlerClient, MatchFactory matchFactory,
        IServerMatchEndHandlerFactory matchEndHandlerFactory, string localHash)
    {
        _scene = scene;
        _mapState = mapState;
        _server = server;
        _handlerClient = handlerClient;
        _matchFactory = matchFactory;
        _matchEndHandlerFactory = matchEndHandlerFactory;
        _localHash = localHash;

        _matches = new Dictionary<string, GameplayMatchServer>();
        _connectionMatches = new Dictionary<int, GameplayMatchServer>();
        _random = new System.Random();

        // Registered once for the whole server; each handler below picks the match for the message
        // itself.
        _server.RegisterHandler(GameplayMsg.JoinMatch, ReceivedJoinMatch);
        _server.RegisterHandler(GameplayMsg.JoinSpectatorMatch, ReceivedJoinSpectatorMatch);
        _server.RegisterHandler(GameplayMsg.PreparingMatch, ReceivedPreparingMatch);
        _server.RegisterHandler(GameplayMsg.ReadyForMatch, ReceivedReadyForMatch);
        _server.RegisterHandler(GameplayMsg.Input, ReceivedInputs);
        _server.RegisterHandler(GameplayMsg.GameplayFeaturesCheat, ReceivedGameplayFeaturesCheat);

        // Disconnects are routed the same way, through _connectionMatches.
        _server.OnDisconnectedHandler += OnPlayerDisconnected;

        // The flag only decides whether the end is reported through FriendMatchEnded or
        // MatchEnded.
        _handlerClient.CreateMatch += data => CreateMatch(data, false);
        _handlerClient.CreateFriendMatch += data => CreateMatch(data, true);
    }

    public int GetMatchesCount()
    {
        return _matches.Count;
    }

    /// <summary>
    /// Matches can reach this too, since each GameplayMatchServer gets the router in its
    /// constructor.
    /// </summary>
    public void SendMessage(short msgType, MessageBase message, params int[] connectionIds)
    {
        _server.Send(msgType, message, connectionIds);
    }

    /// <summary>
    /// Builds the match in the router's scene, joins its bots, tells the backend it exists, and
    /// cancels it if nobody joins in time.
    /// </summary>
    private void CreateMatch(ServerMatchmakingData matchingData, bool friendMatch)
    {
        // P1 gets game id 1 and P2 gets 2; if both have the same PlayerId the initializer throws
        // ArgumentException, because Dictionary.Add rejects duplicate keys.
        var gameIds = new Dictionary<string, short>
        {
            { matchingData.P1.PlayerId, 1 },
            { matchingData.P2.PlayerId, 2 }
        };
        // The match id is taken from the generated match data, not from the backend's request.
        MatchData matchData = MatchDataFactory.CreateMatchData(matchingData.MatchmakingData(), gameIds, _random.Next());
        string matchId = matchData.MatchId;

        var matchServer = new GameplayMatchServer(matchData, matchingData.GetAccessTokens(), this, _localHash,
            _mapState, matchingData.RoomIndex);
        matchServer.SetMatchResultParser(_matchEndHandlerFactory.CreateOnlineEndMatchHandler(matchData));
        // The captured matchId, not the handler's id argument, decides which match EndMatch
        // removes.
        matchServer.OnMatchEndedHandler += (id, winnerId, loserId, winnerPoints, loserPoints, replay, forfeiters, success) => {
            Action<JsonObject> ended = result => {
                // The match server's own success callback runs first, then the match is removed.
                success(result);
                EndMatch(matchId);
            };
            // A failed report is only logged; the match is still removed so it does not stay in
            // either map.
            Action<string, string> failed = (error, code) => {
                Logger.LogError($"GameplayMatchRouter: match {id} end not reported: {error} {code}");
                EndMatch(matchId);
            };
            if (friendMatch)
                _handlerClient.FriendMatchEnded(id, winnerId, loserId, winnerPoints, loserPoints, replay, forfeiters, ended, failed);
            else
                _handlerClient.MatchEnded(id, winnerId, loserId, winnerPoints, loserPoints, replay, forfeiters, ended, failed);
        };

        // Unity puts newly created GameObjects in the active scene, so this runs before
        // CreateServerMatch to build the match inside the router's scene; with an invalid scene,
        // the current active scene is used.
        if (_scene.IsValid())
            SceneManager.SetActiveScene(_scene);
        matchServer.Gameplay = _matchFactory.CreateServerMatch(matchData, matchingData.BotProfiles, matchServer);
        // The match is stored before its bots are added; bot connections are added to the match
        // but never to _connectionMatches.
        _matches[matchId] = matchServer;

        foreach (BotProfile bot in matchingData.BotProfiles)
        {
            // The bot's access token is the key whose value is its BotId; First throws
            // InvalidOperationException if no token matches.
            matchServer.AddConnection(matchingData.GetAccessTokens().First(t => t.Value == bot.BotId).Key,
                _server.ConnectionPool.CreateBotConnection());
        }

        _handlerClient.MatchCreated(matchId, null, null);
        // If the timeout fires, the backend is told the match was cancelled and the match is
        // removed the same way as a finished one.
        matchServer.TriggerMatchTimeout(() => {
            _handlerClient.MatchCancelled(matchId, null, null);
            EndMatch(matchId);
        });
    }

    private void EndMatch(string matchId)
    {
        GameplayMatchServer matchServer;
        // A second call for the same id returns here, so the timeout and a reported end cannot
        // both clean up one match.
        if (!_matches.TryGetValue(matchId, out matchServer))
            return;

        _matches.Remove(matchId);
        // ToList copies the keys first, because a dictionary cannot be modified while it is being
        // enumerated.
        foreach (var connectionId in _connectionMatches.Where(c => c.Value == matchServer).Select(c => c.Key).ToList())
            _connectionMatches.Remove(connectionId);
        matchServer.Cleanup();

        if (OnMatchEnded != null)
            OnMatchEnded();
    }

    private GameplayMatchServer MatchOf(INetworkConnection connection)
    {
        GameplayMatchServer matchServer;
        // On a miss TryGetValue leaves null, which the handlers below test with ?. or an explicit
        // check.
        _connectionMatches.TryGetValue(connection.connectionId, out matchServer);
        return matchServer;
    }

    #region Handlers

    /// <summary>
    /// A join for a match this server does not hold, or with a token the match does not know, is
    /// answered with a join error.
    /// </summary>
    private void ReceivedJoinMatch(INetworkMessage msg)
    {
        JoinMatchMessage message = msg.ReadMessage<JoinMatchMessage>();
        GameplayMatchServer matchServer;
        // Both an unknown match id and a rejected token get the same 404 reply.
        if (!_matches.TryGetValue(message.MatchId, out matchServer) || !matchServer.CanConnect(message.AccessToken))
        {
            SendMessage(GameplayMsg.JoinMatchError,
                new GameplayErrorMessage { Code = 404, Message = "Match not found: " + message.MatchId },
                msg.conn.connectionId);
            return;
        }

        // Assigning by index overwrites any earlier entry for this connection id.
        _connectionMatches[msg.conn.connectionId] = matchServer;
        matchServer.AddConnection(message.AccessToken, msg.conn);
    }

    private void ReceivedJoinSpectatorMatch(INetworkMessage msg)
    {
        JoinSpectatorMessage message = msg.ReadMessage<JoinSpectatorMessage>();
        GameplayMatchServer matchServer;
        if (!_matches.TryGetValue(message.MatchId, out matchServer))
        {
            SendMessage(GameplayMsg.JoinSpectatorMatchError,
                new GameplayErrorMessage { Code = 404, Message = "Match not found: " + message.MatchId },
                msg.conn.connectionId);
            return;
        }

        // Spectators pass no token check; any connection that knows the match id can watch.
        _connectionMatches[msg.conn.connectionId] = matchServer;
        matchServer.AddSpectatorConnection(msg.conn);
    }

    private void ReceivedPreparingMatch(INetworkMessage msg)
    {
        // The message body is not read; the connection alone identifies the match and the sender.
        MatchOf(msg.conn)?.PreparingMatch(msg.conn.connectionId);
    }

    private void ReceivedReadyForMatch(INetworkMessage msg)
    {
        NullMessage message = msg.ReadMessage<NullMessage>();
        MatchOf(msg.conn)?.ReceivedReadyForMatch(message, msg.conn);
    }

    private void ReceivedInputs(INetworkMessage msg)
    {
        InputMessage message = msg.ReadMessage<InputMessage>();
        MatchOf(msg.conn)?.ReceivedInputs(message);
    }

    private void ReceivedGameplayFeaturesCheat(INetworkMessage msg)
    {
        GameplayFeaturesCheatMessage message = msg.ReadMessage<GameplayFeaturesCheatMessage>();
        GameplayMatchServer matchServer;
        // The match comes from the id in the message, not from the connection's joined match, and
        // each flag below is applied on its own.
        if (!message.HasValidCheat() || !_matches.TryGetValue(message.MatchId, out matchServer))
            return;

        if (message.HandicappedReach)
            matchServer.ReceivedCheatHandicapReach(message.AccessToken);
        if (message.PowerDump)
            matchServer.ReceivedCheatPowerDump(message.AccessToken);
        if (message.RawPlayerDeck)
            matchServer.ReceivedCheatRawPlayerDeck(message.AccessToken);
    }

    private void OnPlayerDisconnected(INetworkConnection connection)
    {
        var matchServer = MatchOf(connection);
        if (matchServer == null)
            return;

        // The entry is removed before RemoveConnection, so later messages from this connection id
        // find no match.
        _connectionMatches.Remove(connection.connectionId);
        matchServer.RemoveConnection(connection);
    }

    #endregion
}
