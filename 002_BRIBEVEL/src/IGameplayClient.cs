/*
 * Match-level client for players and spectators. It connects with an access token or as a
 * spectator, reconnects and disconnects, and sends readiness, inputs and cheat messages. Callbacks
 * can be registered for match lifecycle events and for remote ball, player, game state and emoji
 * updates.
 */
using System;
using UnityEngine.Networking;
using UnityEngine.Networking.NetworkSystem;

public interface IGameplayClient {
    event Action OnDisconnectedHandler;
    event Action OnErrorHandler;
    event Action OnReconnectedHandler;
    event Action OnCancelledHandler;
    event Action OnConnectErrorHandler;
    void ResetHandlers();
    void ResetLeftMatchHandler();
    /// <summary>
    /// beforeJoinMatch runs before the match is joined; success receives the PrepareMatchMessage
    /// and failure receives a GameplayErrorMessage.
    /// </summary>
    void Connect(string accessToken, Action beforeJoinMatch, Action<PrepareMatchMessage> success, Action<GameplayErrorMessage> failure);
    void ConnectAsSpectator(Action beforeJoinMatch, Action<PrepareMatchMessage> success, Action<GameplayErrorMessage> failure);
    void Reconnect();
    void Disconnect();

    void SendReadyForMatch();
    void SendInputs(InputMessage inputs);
    void SendGameplayFeaturesCheatMessage(GameplayFeaturesCheatMessage msg);

    /// <summary>
    /// Each On method registers one callback for one kind of server message.
    /// </summary>
    void OnMatchStarted(Action<NullMessage> callback);
    void OnMatchEnded(Action<MatchEndedMessage> callback);
    void OnReplayMatchEnded(Action<ReplayMatchEndedMessage> callback);
    void OnMatchCancelled(Action<NullMessage> callback);
    void OnJoinedMatch(Action<NullMessage> callback);
    void OnLeftMatch(Action<LeftMatchMessage> callback);
    void OnBallStateChange(Action<BallRemoteStateComponent> callback);
    void OnPlayerStateChange(Action<PlayerRemoteStateComponent> callback);
    void OnGameStateChange(Action<GameStateRemoteStateComponent> callback);
    void OnEmojiReceived(Action<EmojiInputComponent> callback);
}
