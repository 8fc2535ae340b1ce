/*
 * Maps the IGameplayClient calls onto GameplayMsg message types sent and received through a
 * wrapped IGameClient. Connect, ConnectAsSpectator and Reconnect all go through Join, which
 * registers the PrepareMatch and join-error handlers, opens the connection and sends the join
 * request once it is up. The On... methods each register one callback per message type, and
 * ResetHandlers removes those same types. The wrapped client's disconnect and error events are
 * re-raised as this class's own events. _accessToken and _spectator are set by the two Connect
 * methods and read again by Reconnect, so a reconnect repeats the last kind of join.
 */
using System;
using UnityEngine.Networking;
using UnityEngine.Networking.NetworkSystem;

/// <summary>
/// Match-level client over an IGameClient: connects to the match server at ip:port, joins the
/// match (as a player with an access token, or as a spectator) and hands the server's messages to
/// the callbacks registered for them.
/// </summary>
public class GameplayClient : IGameplayClient {

    public event Action OnDisconnectedHandler;
    public event Action OnErrorHandler;
    public event Action OnReconnectedHandler;
    public event Action OnCancelledHandler;
    public event Action OnConnectErrorHandler;

    IGameClient _client;
    string _matchId;
    string _ip;
    int _port;

    /// <summary>
    /// Written by Connect or ConnectAsSpectator and read by Join, including from Reconnect; before
    /// either call the token is null and _spectator is false.
    /// </summary>
    string _accessToken;
    bool _spectator;

    public GameplayClient(string matchId, string ip, int port, IGameClient client) {
        _matchId = matchId;
        _ip = ip;
        _port = port;
        _client = client;

        // The null checks make these forwarders do nothing when no listener is attached to this
        // class's event.
        _client.OnDisconnectedHandler += () => {
            if (OnDisconnectedHandler != null)
                OnDisconnectedHandler();
        };
        // The ErrorMessage payload is dropped, so listeners only learn that an error happened.
        _client.OnErrorHandler += (ErrorMessage error) => {
            if (OnErrorHandler != null)
                OnErrorHandler();
        };
    }

    public void ResetHandlers() {
        // Covers PrepareMatch and both join-error types registered in Join as well as every type
        // the On... methods register.
        _client.RemoveHandler(GameplayMsg.PrepareMatch);
        _client.RemoveHandler(GameplayMsg.JoinMatchError);
        _client.RemoveHandler(GameplayMsg.JoinSpectatorMatchError);
        _client.RemoveHandler(GameplayMsg.StartMatch);
        _client.RemoveHandler(GameplayMsg.EndMatch);
        _client.RemoveHandler(GameplayMsg.EndReplayMatch);
        _client.RemoveHandler(GameplayMsg.CancelMatch);
        _client.RemoveHandler(GameplayMsg.JoinedMatch);
        _client.RemoveHandler(GameplayMsg.LeftMatch);
        _client.RemoveHandler(GameplayMsg.StateChangeBall);
        _client.RemoveHandler(GameplayMsg.StateChangePlayer);
        _client.RemoveHandler(GameplayMsg.StateChangeGameState);
        _client.RemoveHandler(GameplayMsg.Emoji);
    }

    public void ResetLeftMatchHandler() {
        // Only LeftMatch is removed; every other registered handler stays in place.
        _client.RemoveHandler(GameplayMsg.LeftMatch);
    }

    public void Connect(string accessToken, Action beforeJoinMatch, Action<PrepareMatchMessage> success, Action<GameplayErrorMessage> failure) {
        // Both fields are set before Join, because Join and its connect callback read them.
        _accessToken = accessToken;
        _spectator = false;
        Join(beforeJoinMatch, success, failure);
    }

    public void ConnectAsSpectator(Action beforeJoinMatch, Action<PrepareMatchMessage> success, Action<GameplayErrorMessage> failure) {
        // Clearing the token means a later Reconnect sends JoinSpectatorMatch, which carries only
        // the match id.
        _accessToken = null;
        _spectator = true;
        Join(beforeJoinMatch, success, failure);
    }

    /// <summary>
    /// Joins again as before; the server answers with PrepareMatch, which raises
    /// OnReconnectedHandler, and a refused join means the match is gone (OnCancelledHandler).
    /// </summary>
    public void Reconnect() {
        // No beforeJoinMatch is passed, and Join skips it when null; success and failure here only
        // raise events, without the message payloads.
        Join(null, (PrepareMatchMessage message) => {
            if (OnReconnectedHandler != null)
                OnReconnectedHandler();
        }, (GameplayErrorMessage message) => {
            if (OnCancelledHandler != null)
                OnCancelledHandler();
        });
    }

    public void Disconnect() {
        // Handlers registered through this class are not removed here.
        _client.Disconnect();
    }

    public void SendReadyForMatch() {
        // ReadyForMatch has no payload, so an empty NullMessage is sent.
        _client.Send(GameplayMsg.ReadyForMatch, new NullMessage());
    }

    public void SendInputs(InputMessage inputs) {
        _client.Send(GameplayMsg.Input, inputs);
    }

    public void SendGameplayFeaturesCheatMessage(GameplayFeaturesCheatMessage msg) {
        _client.Send(GameplayMsg.GameplayFeaturesCheat, msg);
    }

    public void OnMatchStarted(Action<NullMessage> callback) {
        // Each On... method below registers its callback under the one GameplayMsg type it names;
        // ResetHandlers removes the same types.
        _client.On(GameplayMsg.StartMatch, callback);
    }

    public void OnMatchEnded(Action<MatchEndedMessage> callback) {
        _client.On(GameplayMsg.EndMatch, callback);
    }

    public void OnReplayMatchEnded(Action<ReplayMatchEndedMessage> callback) {
        _client.On(GameplayMsg.EndReplayMatch, callback);
    }

    public void OnMatchCancelled(Action<NullMessage> callback) {
        _client.On(GameplayMsg.CancelMatch, callback);
    }

    public void OnJoinedMatch(Action<NullMessage> callback) {
        _client.On(GameplayMsg.JoinedMatch, callback);
    }

    public void OnLeftMatch(Action<LeftMatchMessage> callback) {
        _client.On(GameplayMsg.LeftMatch, callback);
    }

    public void OnBallStateChange(Action<BallRemoteStateComponent> callback) {
        _client.On(GameplayMsg.StateChangeBall, callback);
    }

    public void OnPlayerStateChange(Action<PlayerRemoteStateComponent> callback) {
        _client.On(GameplayMsg.StateChangePlayer, callback);
    }

    public void OnGameStateChange(Action<GameStateRemoteStateComponent> callback) {
        _client.On(GameplayMsg.StateChangeGameState, callback);
    }

    public void OnEmojiReceived(Action<EmojiInputComponent> callback) {
        _client.On(GameplayMsg.Emoji, callback);
    }

    /// <summary>
    /// Connects, then asks to join; the server answers PrepareMatch (joined: the client tells it
    /// that it is preparing, so a match already ended sends its result again) or a join error.
    /// </summary>
    void Join(Action beforeJoinMatch, Action<PrepareMatchMessage> success, Action<GameplayErrorMessage> failure) {
        // Both reply handlers are registered before Connect is called, so they are in place by the
        // time the join request goes out.
        _client.On(GameplayMsg.PrepareMatch, (PrepareMatchMessage message) => {
            // The acknowledgement goes out before success runs, so the server gets PreparingMatch
            // whatever the callback does.
            _client.Send(GameplayMsg.PreparingMatch, new NullMessage());
            if (success != null)
                success(message);
        });
        // The error type listened for follows _spectator, matching the join message chosen in the
        // connect callback below.
        _client.On(_spectator ? GameplayMsg.JoinSpectatorMatchError : GameplayMsg.JoinMatchError, (GameplayErrorMessage message) => {
            if (failure != null)
                failure(message);
        });

        // The join request is sent only from the connect-success callback, after beforeJoinMatch;
        // a failed connection raises OnConnectErrorHandler and never reaches failure.
        _client.Connect(_ip, _port, () => {
            if (beforeJoinMatch != null)
                beforeJoinMatch();

            if (_spectator) {
                // A spectator join carries only the match id, while a player join adds the access
                // token.
                _client.Send(GameplayMsg.JoinSpectatorMatch, new JoinSpectatorMessage { MatchId = _matchId });
            } else {
                _client.Send(GameplayMsg.JoinMatch, new JoinMatchMessage { MatchId = _matchId, AccessToken = _accessToken });
            }
        }, () => {
            if (OnConnectErrorHandler != null)
                OnConnectErrorHandler();
        });
    }
}
