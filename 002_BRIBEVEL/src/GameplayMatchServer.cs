/*
 * Hosts one match room on the server by mapping network connections to in-game ids, relaying
 * gameplay state and emoji through the router, and running the match lifecycle with DOTween
 * sequences used as timers. Players are admitted by access token, and spectators get ids from a
 * counter. Both end up in the game-id-to-connection map that every broadcast reads. The first
 * ready player arms a start timer and the second forces an immediate start, while a player
 * disconnect arms a forfeit timer that a reconnect cancels. At the end, a replay is uploaded and
 * the parsed result is broadcast and cached for late joiners. The Gameplay property must be
 * assigned before StartMatch, the forfeit timer or Cleanup runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using SimpleJson;
using UnityEngine;
using UnityEngine.Networking;

public class GameplayMatchServer : IGameplayMatchServer {
    public int RoomIndex;
    
    /// <summary>
    /// Source of seed, match id, both player profiles and the metagame-id/game-id lookups used
    /// throughout.
    /// </summary>
    private MatchData _matchData;
    private IGameplayMatchMapState _mapState;
    private IGameplayMatchRouter _router;
    private Gameplay _gameplay;
    
    /// <summary>
    /// Access token to metagame player id, and it doubles as the allow-list checked by CanConnect.
    /// Lookups through it throw for tokens that are not in the map.
    /// </summary>
    private IDictionary<string, string> _accessTokensToMetagameIdMap;

    private bool _ended;
    private bool _started;

    private Sequence _startTimer;
    private Sequence _timeoutTimer;
    private Sequence _forfeitTimer;
            
    /// <summary>
    /// Connection id to access token, for player connections only. Spectators are kept in
    /// _spectatorConnectionIds instead.
    /// </summary>
    private IDictionary<int, string> _connectionIds;
    /// <summary>
    /// Game id to connection id, for players and spectators alike. Its values are the recipients of
    /// every broadcast, and an entry is removed only when the departing connection is the one
    /// currently stored for that id.
    /// </summary>
    private IDictionary<short, int> _idConnections;

    private HashSet<string> _playersReady;

    /// <summary>
    /// Cached end-of-match message so that connections preparing after the match has ended can
    /// still receive the result.
    /// </summary>
    private MessageBase _matchEndedMessage;
    /// <summary>
    /// Incremented before each use, so the first spectator gets game id 3, the next 4, and so on.
    /// </summary>
    private short _gameIdCounter = 2;

    private string _localHash;

    private IMatchServerEndMatchHandler _matchEndHandler;

    public event Action<InputMessage> OnInputsHandler;
    public event Action<short> OnResyncHandler;
    public event Action<short> OnCheatHandicapReachHandler;
    public event Action<short> OnCheatPowerDumpHandler;
    public event Action<short, IEnumerable<ServerItem>> OnCheatRawPlayerDeckHandler;
    public event Action<short> OnSpectatorJoinHandler;
    public event Action<short> OnSpectatorLeftHandler;
    public event Action<string, string, string, int, int, string, List<string>, Action<JsonObject>> OnMatchEndedHandler;

    public bool Ended {
        get { return _ended; }
    }

    public Gameplay Gameplay {
        set { _gameplay = value; }
    }

    public GameplayMatchServer(
        MatchData matchData,
        IDictionary<string, string> accessTokens,
        IGameplayMatchRouter router,
        string localHash,
        IGameplayMatchMapState mapState,
        int roomIndex
    ) {
        this.RoomIndex = roomIndex;
        _matchData = matchData;
        _accessTokensToMetagameIdMap = accessTokens;
        _router = router;
        _mapState = mapState;
        _localHash = localHash;
        
        _connectionIds = new Dictionary<int, string>();
        _idConnections = new Dictionary<short, int>();

        _playersReady = new HashSet<string>();
        
        _spectatorConnectionIds = new Dictionary<int, short>();
    }

    public void SetMatchResultParser(IMatchServerEndMatchHandler matchEndHandler) {
        _matchEndHandler = matchEndHandler;
    }

    public int GetConnectionCount() {
        return _connectionIds.Count;
    }

    public bool CanConnect(string accessToken) {
        return _accessTokensToMetagameIdMap.ContainsKey(accessToken);
    }

    /// <summary>
    /// After ServerDefines.matchAbortTimeout, sends CancelMatch to every mapped connection and then
    /// runs the optional callback. AddConnection kills this timer, so a player arriving in time
    /// prevents the cancel. The id embeds the match id so that DOTween.Kill by id only affects this
    /// match's timer.
    /// </summary>
    public void TriggerMatchTimeout(Action cancelCallback) {
        _timeoutTimer = DOTween.Sequence();
        _timeoutTimer.SetId(string.Format("timeout_timer:{0}", _matchData.MatchId));
        _timeoutTimer.AppendInterval(ServerDefines.matchAbortTimeout);
        _timeoutTimer.OnComplete(() => {
            _router.SendMessage(GameplayMsg.CancelMatch, new NullMessage(), GetConnectionIds());

            if (cancelCallback != null) {
                cancelCallback();
            }
        });
    }

    /// <summary>
    /// Gives the spectator a fresh game id and sends it the seed and game ids needed to build the
    /// match locally. If the match is already running, a resync is requested for the new id. The
    /// maps are updated last, so the spectator is not among the recipients of anything sent during
    /// this call.
    /// </summary>
    public void AddSpectatorConnection(INetworkConnection connection) {
        var preparationMessage = new PrepareMatchMessage();
        preparationMessage.GameIds = _matchData.GameIds();
        preparationMessage.Seed = _matchData.Seed;
        
        _gameIdCounter++;
        var gameId = _gameIdCounter;
        
        OnSpectatorJoinHandler(gameId);
            
        _router.SendMessage(
            GameplayMsg.PrepareMatch, 
            preparationMessage, 
            new int[] { connection.connectionId }
        );

        if (_started) {
            OnResyncHandler(gameId);
        }

        _idConnections[gameId] = connection.connectionId;
        _spectatorConnectionIds[connection.connectionId] = gameId;
    }
    
    /// <summary>
    /// The token must be one accepted by CanConnect, because the game-id lookup throws otherwise.
    /// </summary>
    public void AddConnection(string accessToken, INetworkConnection connection) {
        var gameId = GetGameIdFromAccessToken(accessToken);
        
        var preparationMessage = new PrepareMatchMessage();
        preparationMessage.GameIds = _matchData.GameIds();
        preparationMessage.Seed = _matchData.Seed;

        _router.SendMessage(
            GameplayMsg.PrepareMatch, 
            preparationMessage, 
            new int[] { connection.connectionId }
        );

        // A connecting player cancels both a pending match-abort timeout and a pending forfeit
        // from an earlier disconnect.
        if (_timeoutTimer != null) {
            DOTween.Kill(_timeoutTimer.id);
        }

        if (_forfeitTimer != null) {
            DOTween.Kill(_forfeitTimer.id);
        }

        _timeoutTimer = null;
        _forfeitTimer = null;

        // On a reconnect mid-match, JoinedMatch goes only to connections already mapped, because
        // this connection is added below, and then a resync is requested for the returning player.
        if (_started) {
            _router.SendMessage(GameplayMsg.JoinedMatch, new NullMessage(), GetConnectionIds());
            OnResyncHandler(gameId);
        }

        // Dictionary.Add throws if this connection id is already registered. The indexer on the
        // next line instead replaces any older connection stored for the same game id.
        _connectionIds.Add(connection.connectionId, accessToken);
        _idConnections[gameId] = connection.connectionId;
    }

    /// <summary>
    /// A connection counts as a player only if it is in _connectionIds, and anything else is
    /// treated as a spectator.
    /// </summary>
    public void RemoveConnection(INetworkConnection connection) {
        if (_connectionIds.ContainsKey(connection.connectionId)) {
            RemovePlayerConnection(connection);
            return;
        }
        
        RemoveSpectatorConnection(connection);
    }

    /// <summary>
    /// Only acts after the match has ended, and only once the end result has been parsed. Before
    /// the result callback arrives, _matchEndedMessage is still null and nothing is sent.
    /// </summary>
    public void PreparingMatch(int connectionId) {
        if (_ended) {
            if (_matchEndedMessage != null) {
                _router.SendMessage(
                    GameplayMsg.EndMatch, 
                    _matchEndedMessage, 
                    new int[] { connectionId }
                );
            }
        }
    }

    public void SendStartGame() {
        _router.SendMessage(GameplayMsg.StartMatch, new NullMessage(), GetConnectionIds());
    }

    /// <summary>
    /// The target game ids are filtered through GetConnectionIds, so ids with no current connection
    /// are skipped.
    /// </summary>
    public void SendBallStateChange(BallRemoteStateComponent ballState, List<short> ids) {
        _router.SendMessage(GameplayMsg.StateChangeBall, ballState, GetConnectionIds(ids));
    }

    public void SendPlayerStateChange(PlayerRemoteStateComponent playerState, List<short> ids) {
        _router.SendMessage(GameplayMsg.StateChangePlayer, playerState, GetConnectionIds(ids));
    }

    public void SendGameStateChange(GameStateRemoteStateComponent gameState, List<short> ids) {
        _router.SendMessage(GameplayMsg.StateChangeGameState, gameState, GetConnectionIds(ids));
    }

    public void SendEmoji(EmojiInputComponent emoji, List<short> ids) {
        _router.SendMessage(GameplayMsg.Emoji, emoji, GetConnectionIds(ids));
    }

    public void ReceivedInputs(InputMessage inputs) {
        if (OnInputsHandler != null) {
            OnInputsHandler(inputs);
        }
    }

    /// <summary>
    /// The cheat is applied to the requesting player's game id and then repeated for every bot
    /// connection.
    /// </summary>
    public void ReceivedCheatHandicapReach(string accessToken) {
        var gameId = GetGameIdFromAccessToken(accessToken);

        if (OnCheatHandicapReachHandler != null) {
            OnCheatHandicapReachHandler(gameId);
        }

        HandicapBotReach();
    }

    public void ReceivedCheatPowerDump(string accessToken) {
        var gameId = GetGameIdFromAccessToken(accessToken);

        if (OnCheatPowerDumpHandler != null) {
            OnCheatPowerDumpHandler(gameId);
        }

        PowerDumpBots();
    }

    public void ReceivedCheatRawPlayerDeck(string accessToken) {
        var gameId = GetGameIdFromAccessToken(accessToken);

        // Picks P1's equipment when the requester's metagame id matches P1, and P2's equipment in
        // every other case.
        var equippedItems = _accessTokensToMetagameIdMap[accessToken] == _matchData.P1.PlayerId
            ? _matchData.P1.EquippedItems
            : _matchData.P2.EquippedItems;
        
        if (OnCheatRawPlayerDeckHandler != null) {
            OnCheatRawPlayerDeckHandler(gameId, equippedItems);
        }

        GiveRawPlayerAttributesToBots();
    }

    /// <summary>
    /// The scores are reordered so that index 0 is the forfeiting side, or the lower score when
    /// nobody forfeited, and index 1 is the other side. For example, with no forfeit and scores
    /// {A:3, B:1}, the order is B then A, so gameScoreIds is [idB, idA]. The handler then receives
    /// A's metagame id and score first.
    /// </summary>
    public void SendMatchEnd(IDictionary<Team, int> scores, List<int> forfeiterIds, Replay.Input[] inputs) {
        _ended = true;

        IDictionary<Team, int> gameScores = scores;
        IDictionary<Team, short> teams = _matchData.GameIdsByTeam();

        // Sorting ascending by "not a forfeiter" puts false first, so the forfeiting team's entry
        // comes first.
        if (forfeiterIds.Count > 0) {
            gameScores = (from elem in gameScores
                          orderby !forfeiterIds.Contains(teams[elem.Key]) ascending
                          select elem).ToDictionary(elem => elem.Key, elem => elem.Value);
        } else {
            gameScores = (from elem in gameScores
                          orderby elem.Value ascending
                          select elem).ToDictionary(elem => elem.Key, elem => elem.Value);
        }

        var gameScoreIds = new List<short>();
        foreach(KeyValuePair<Team, int> gameScore in gameScores) {
            gameScoreIds.Add(teams[gameScore.Key]);
        }

        var metagameIds = _matchData.MetagameIds();
        
        var profile1 = new BasicGameplayProfile(_matchData.P1.Id,
            _matchData.P1.PlayerId,
            _matchData.P1.Team,
            _matchData.P1.Name,
            _matchData.P1.Trophies,
            _matchData.P1.EquippedItems.ToArray(),
            _matchData.P1.Attributes);
        
        var profile2 = new BasicGameplayProfile(_matchData.P2.Id,
            _matchData.P2.PlayerId,
            _matchData.P2.Team,
            _matchData.P2.Name,
            _matchData.P2.Trophies,
            _matchData.P2.EquippedItems.ToArray(),
            _matchData.P2.Attributes);

        var matchData = new BasicMatchData(
            _matchData.Seed,
            _matchData.MatchId,
            _matchData.TimeScale,
            _matchData.TourId,
            profile1,
            profile2
        );

        // Each forfeiter game id is converted to its metagame id for the result handler.
        var forfeiters = new List<string>();
        foreach (var forfeiterId in forfeiterIds) {
            forfeiters.Add(metagameIds[(short)forfeiterId]);
        }

        // The replay bundles the application version, the local hash, a plain copy of both
        // profiles and every input, so the match can be replayed from the seed.
        var replayId = _matchEndHandler.UploadReplay(_matchData.MatchId, new Replay(Application.version, _localHash, matchData, inputs));
        
        OnMatchEndedHandler(
            _matchData.MatchId,
            metagameIds[gameScoreIds[1]],
            metagameIds[gameScoreIds[0]],
            scores[_matchData.Profiles()[gameScoreIds[1]].Team],
            scores[_matchData.Profiles()[gameScoreIds[0]].Team],
            replayId,
            forfeiters,
            delegate (JsonObject matchResultPayload) {
                // The result callback parses the payload, caches the message for PreparingMatch,
                // and broadcasts it to everyone still mapped.
                _matchEndedMessage = _matchEndHandler.Parse(matchResultPayload, scores);
                _router.SendMessage(GameplayMsg.EndMatch, _matchEndedMessage, GetConnectionIds());
            }
        );
    }
    
    /// <summary>
    /// A replay has no result service, so the end message is built directly from the scores and
    /// cached the same way.
    /// </summary>
    public void SendReplayMatchEnd(IDictionary<Team, int> scores) {
        _ended = true;
        
        _matchEndedMessage = new ReplayMatchEndedMessage(scores);
        _router.SendMessage(GameplayMsg.EndReplayMatch, _matchEndedMessage, GetConnectionIds());

    }

    private void RemovePlayerConnection(INetworkConnection connection) {
        var accessToken = _connectionIds[connection.connectionId];
        var playerId = _accessTokensToMetagameIdMap[accessToken];
        if (_matchData.GameIds().ContainsKey(playerId)) {
            var gameId = _matchData.GameIds()[playerId];
            _connectionIds.Remove(connection.connectionId);
            
            // The guard skips cleanup when a newer connection has already replaced this one for
            // the same game id, so a stale socket closing does not evict a reconnected player.
            if(_idConnections.ContainsKey(gameId) && _idConnections[gameId] == connection.connectionId) {
                _idConnections.Remove(gameId);
                
                var message = new LeftMatchMessage();
                message.PublicId = playerId;

                _router.SendMessage(GameplayMsg.LeftMatch, message, GetConnectionIds());

                // If nobody reconnects within matchAbortTimeout, a pre-forfeit input is injected
                // for this player. AddConnection kills this timer on reconnect.
                _forfeitTimer = DOTween.Sequence();
                _forfeitTimer.SetId(String.Format("forfeit_timer:{0}", _matchData.MatchId));
                _forfeitTimer.AppendInterval(ServerDefines.matchAbortTimeout);

                _forfeitTimer.OnComplete(delegate () {
                    var receivedInputComponents = _gameplay.Contexts.game.GetGroup(
                        GameMatcher.AllOf(
                            GameMatcher.Player,
                            GameMatcher.Clock,
                            GameMatcher.ReceivedInputServerTimestamp
                        )
                    );

                    var globalClockComponents = _gameplay.Contexts.game.GetGroup(
                        GameMatcher.AllOf(
                            GameMatcher.Clock,
                            GameMatcher.GlobalClock
                        )
                    );

                    // The forfeit tick is the player's last clock tick, plus the server ticks that
                    // have passed since that input arrived, plus one. For example, player tick
                    // 100, received at server tick 95 and global tick 110 gives 100 + 15 + 1 =
                    // 116. The input is created as waiting at that tick.
                    foreach (var receivedInputComponent in receivedInputComponents) {
                        if (receivedInputComponent.player.Id == gameId) {
                            foreach (var globalClockComponent in globalClockComponents) {
                                var input = _gameplay.Contexts.input.CreateEntity();
                                input.AddPreForfeitInput(
                                     receivedInputComponent.clock.Tick + 
                                     (globalClockComponent.clock.Tick - receivedInputComponent.receivedInputServerTimestamp.ServerTick) + 1, 
                                    gameId
                                );
                                
                                input.AddClock(
                                     receivedInputComponent.clock.Tick + 
                                     (globalClockComponent.clock.Tick - receivedInputComponent.receivedInputServerTimestamp.ServerTick) + 1
                                );
                                input.AddOwner(gameId);
                                input.isWaiting = true;
                            }
                        }
                    }
                });
            }
        }
    }

    private IDictionary<int, short> _spectatorConnectionIds;
    
    /// <summary>
    /// The connection must be a registered spectator, because the lookup throws otherwise. The left
    /// event fires only if the game id still points at this connection.
    /// </summary>
    private void RemoveSpectatorConnection(INetworkConnection connection) {
        var gameId = _spectatorConnectionIds[connection.connectionId];
        _spectatorConnectionIds.Remove(connection.connectionId);

        if (_idConnections.ContainsKey(gameId) && _idConnections[gameId] == connection.connectionId) {
            _idConnections.Remove(gameId);
            
            OnSpectatorLeftHandler(gameId);
        }
    }

    /// <summary>
    /// The connection must belong to a player, because spectators are not in _connectionIds. The
    /// first ready player arms the start timer. A later call before the start forces the start, and
    /// after the start the caller alone is told StartMatch.
    /// </summary>
    public void ReceivedReadyForMatch(NullMessage message, INetworkConnection connection) {
        var giveCredit = _playersReady.Count == 0;

        _playersReady.Add(_connectionIds[connection.connectionId]);

        if (!_started && giveCredit) {
            _startTimer = DOTween.Sequence();
            _startTimer.SetId(String.Format("start_timer:{0}", _matchData.MatchId));
            _startTimer.AppendInterval(ServerDefines.matchStartTimeout);
            _startTimer.OnComplete(StartMatch);
        } else if (!_started) {
            ForceStart();
        } else {
            _router.SendMessage(GameplayMsg.StartMatch, new NullMessage(), new int[] { connection.connectionId });
        }
    }

    /// <summary>
    /// Killing the start timer with complete set to true runs its OnComplete, which is StartMatch.
    /// StartMatch is called directly only when no timer exists.
    /// </summary>
    public void ForceStart() {
        if (!_started) {
            if (_startTimer != null) {
                DOTween.Kill(_startTimer.id, true);
                _startTimer = null;
            } else {
                StartMatch();
            }
        }
    }

    /// <summary>
    /// Marks the match started, activates this room's map state and starts the gameplay loop.
    /// _gameplay must have been assigned through the Gameplay property first.
    /// </summary>
    public void StartMatch() {
        Logger.Log("GameplayMatchServer: Start Gameplay Loop!");
        _started = true;

        _mapState.Start(RoomIndex);

        _gameplay.Start();
    }

    /// <summary>
    /// Releases the room's map state, destroys the gameplay, and cancels any pending forfeit so
    /// that it cannot inject input into a destroyed gameplay.
    /// </summary>
    public void Cleanup() {
        _mapState.Finish(RoomIndex);
        _gameplay.Destroy();

        if (_forfeitTimer != null) {
            DOTween.Kill(_forfeitTimer.id);
        }

        _forfeitTimer = null;
    }
    
    /// <summary>
    /// Every connection currently mapped to a game id, which covers both players and spectators.
    /// </summary>
    private int[] GetConnectionIds() {
        return _idConnections.Values.ToArray();
    }

    private int[] GetConnectionIds(List<short> ids) {
        ids = ids.FindAll(id => _idConnections.ContainsKey(id));
        return ids.ConvertAll(id => _idConnections[id]).ToArray();
    }

    /// <summary>
    /// Goes from access token to metagame id to game id, and throws if either lookup misses.
    /// </summary>
    private short GetGameIdFromAccessToken(string accessToken) {
        var gameIds = _matchData.GameIds();
        var playerId = _accessTokensToMetagameIdMap[accessToken];
        return gameIds[playerId];
    }

    /// <summary>
    /// Bot connections are recognised by their connection id through NetworkConnectionPool rather
    /// than by token.
    /// </summary>
    private void HandicapBotReach() {
        foreach(var elem in _connectionIds) {
            int connectionId = elem.Key;
            string accessToken = elem.Value;
            if(NetworkConnectionPool.IsBotConnectionId(connectionId)) {
                var gameId = GetGameIdFromAccessToken(accessToken);
                if(OnCheatHandicapReachHandler != null) {
                    OnCheatHandicapReachHandler(gameId);
                }
            }
        }
    }

    private void PowerDumpBots() {
        foreach(var elem in _connectionIds) {
            int connectionId = elem.Key;
            string accessToken = elem.Value;
            if(NetworkConnectionPool.IsBotConnectionId(connectionId)) {
                var gameId = GetGameIdFromAccessToken(accessToken);
                if(OnCheatPowerDumpHandler != null) {
                    OnCheatPowerDumpHandler(gameId);
                }
            }
        }
    }

    /// <summary>
    /// Each bot receives the equipment of whichever profile its own token maps to, using the same
    /// P1/P2 choice as ReceivedCheatRawPlayerDeck.
    /// </summary>
    private void GiveRawPlayerAttributesToBots() {
        foreach(var elem in _connectionIds) {
            int connectionId = elem.Key;
            string accessToken = elem.Value;
            if(NetworkConnectionPool.IsBotConnectionId(connectionId)) {
                var gameId = GetGameIdFromAccessToken(accessToken);
                var equippedItems = _accessTokensToMetagameIdMap[accessToken] == _matchData.P1.PlayerId
                    ? _matchData.P1.EquippedItems
                    : _matchData.P2.EquippedItems;
                if(OnCheatRawPlayerDeckHandler != null) {
                    OnCheatRawPlayerDeckHandler(gameId, equippedItems);
                }
            }
        }
    }
}
