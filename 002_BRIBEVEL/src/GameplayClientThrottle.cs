/*
 * Wraps another IGameplayClient: the event subscriptions and the reset, connect, reconnect and
 * disconnect calls pass straight through. Each send goes through Outgoing and each incoming
 * callback is wrapped by Incoming, and both end in Schedule. Schedule uses a DOTween sequence as a
 * timer, and _lastOutgoing and _lastIncoming hold the time of the latest scheduled message in each
 * direction. beforeJoinMatch and the events raised by the wrapped client are never delayed.
 */
using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// IGameplayClient that adds a random latency, for testing matches on a slow network: each
/// message to and from the server is held for a delay drawn from a normal distribution with the
/// given mean and variance, in seconds (never below 0). Messages keep their order in each
/// direction.
/// </summary>
public class GameplayClientThrottle : IGameplayClient {

    IGameplayClient _client;
    float _mean;
    /// <summary>
    /// _variance is in seconds squared: Delay takes its square root as the standard deviation.
    /// </summary>
    float _variance;

    /// <summary>
    /// Time.time at which the latest send or receipt is set to run; both start at 0, so the first
    /// message in each direction only waits for its own drawn delay.
    /// </summary>
    float _lastOutgoing;
    float _lastIncoming;

    /// <summary>
    /// Subscriptions go to the wrapped client, so these events, including those raised after
    /// Reconnect, reach listeners without delay.
    /// </summary>
    public event Action OnDisconnectedHandler {
        add { _client.OnDisconnectedHandler += value; }
        remove { _client.OnDisconnectedHandler -= value; }
    }
    public event Action OnErrorHandler {
        add { _client.OnErrorHandler += value; }
        remove { _client.OnErrorHandler -= value; }
    }
    public event Action OnReconnectedHandler {
        add { _client.OnReconnectedHandler += value; }
        remove { _client.OnReconnectedHandler -= value; }
    }
    public event Action OnCancelledHandler {
        add { _client.OnCancelledHandler += value; }
        remove { _client.OnCancelledHandler -= value; }
    }
    public event Action OnConnectErrorHandler {
        add { _client.OnConnectErrorHandler += value; }
        remove { _client.OnConnectErrorHandler -= value; }
    }

    public GameplayClientThrottle(IGameplayClient client, float mean, float variance) {
        _client = client;
        _mean = mean;
        _variance = variance;
    }

    public void ResetHandlers() {
        _client.ResetHandlers();
    }

    public void ResetLeftMatchHandler() {
        _client.ResetLeftMatchHandler();
    }

    public void Connect(string accessToken, Action beforeJoinMatch, Action<PrepareMatchMessage> success, Action<GameplayErrorMessage> failure) {
        // beforeJoinMatch is passed unwrapped, so it runs as soon as the connection opens; only
        // the join reply or join error is delayed.
        _client.Connect(accessToken, beforeJoinMatch, Incoming(success), Incoming(failure));
    }

    public void ConnectAsSpectator(Action beforeJoinMatch, Action<PrepareMatchMessage> success, Action<GameplayErrorMessage> failure) {
        _client.ConnectAsSpectator(beforeJoinMatch, Incoming(success), Incoming(failure));
    }

    public void Reconnect() {
        // Reconnect's reply is reported through the wrapped client's OnReconnectedHandler or
        // OnCancelledHandler, which this class forwards without delay.
        _client.Reconnect();
    }

    public void Disconnect() {
        _client.Disconnect();
    }

    public void SendReadyForMatch() {
        // The lambda captures the send, so the wrapped client is only called when the delay has
        // passed.
        Outgoing(() => _client.SendReadyForMatch());
    }

    public void SendInputs(InputMessage inputs) {
        Outgoing(() => _client.SendInputs(inputs));
    }

    public void SendGameplayFeaturesCheatMessage(GameplayFeaturesCheatMessage msg) {
        Outgoing(() => _client.SendGameplayFeaturesCheatMessage(msg));
    }

    public void OnMatchStarted(Action<NullMessage> callback) {
        // Every registration below wraps its callback with Incoming, so each message of that type
        // is delayed separately when it arrives.
        _client.OnMatchStarted(Incoming(callback));
    }

    public void OnMatchEnded(Action<MatchEndedMessage> callback) {
        _client.OnMatchEnded(Incoming(callback));
    }

    public void OnReplayMatchEnded(Action<ReplayMatchEndedMessage> callback) {
        _client.OnReplayMatchEnded(Incoming(callback));
    }

    public void OnMatchCancelled(Action<NullMessage> callback) {
        _client.OnMatchCancelled(Incoming(callback));
    }

    public void OnJoinedMatch(Action<NullMessage> callback) {
        _client.OnJoinedMatch(Incoming(callback));
    }

    public void OnLeftMatch(Action<LeftMatchMessage> callback) {
        _client.OnLeftMatch(Incoming(callback));
    }

    public void OnBallStateChange(Action<BallRemoteStateComponent> callback) {
        _client.OnBallStateChange(Incoming(callback));
    }

    public void OnPlayerStateChange(Action<PlayerRemoteStateComponent> callback) {
        _client.OnPlayerStateChange(Incoming(callback));
    }

    public void OnGameStateChange(Action<GameStateRemoteStateComponent> callback) {
        _client.OnGameStateChange(Incoming(callback));
    }

    public void OnEmojiReceived(Action<EmojiInputComponent> callback) {
        _client.OnEmojiReceived(Incoming(callback));
    }

    void Outgoing(Action send) {
        // The returned time becomes the floor for the next send, so a short drawn delay cannot
        // overtake an earlier long one.
        _lastOutgoing = Schedule(send, _lastOutgoing);
    }

    Action<T> Incoming<T>(Action<T> callback) {
        // A null callback stays null, so the wrapped client gets the same null it would have got
        // without the throttle.
        if (callback == null)
            return null;
        // _lastIncoming is updated when a message arrives and is shared by all message types, so
        // incoming order follows arrival order across every type.
        return message => { _lastIncoming = Schedule(() => callback(message), _lastIncoming); };
    }

    /// <summary>
    /// Runs the action after a drawn delay, but not before the previous message of the same
    /// direction; returns the time it runs at.
    /// </summary>
    float Schedule(Action action, float notBefore) {
        // Example: at Time.time 10 with a drawn delay of 0.3 and a previous message due at 10.5,
        // at is max(10.3, 10.5) = 10.5 and the interval is 0.5.
        float at = Mathf.Max(Time.time + Delay(), notBefore);
        // No reference to the sequence is kept, so messages already scheduled still run after
        // Disconnect.
        DOTween.Sequence()
            .AppendInterval(at - Time.time)
            .OnComplete(() => action());
        return at;
    }

    /// <summary>
    /// A normal sample (Box-Muller) with the mean and variance, clamped at 0.
    /// </summary>
    float Delay() {
        // Box-Muller: sqrt(-2 ln u1) * cos(2πu2) is a standard normal sample; for example, u1 =
        // 0.6065 (about e^-0.5) and u2 = 0 give 1.
        float u1 = 1f - UnityEngine.Random.value;
        float u2 = UnityEngine.Random.value;
        float normal = Mathf.Sqrt(-2f * Mathf.Log(u1)) * Mathf.Cos(2f * Mathf.PI * u2);
        // Example: mean 0.2 and variance 0.01 give a standard deviation of 0.1, so the sample 1
        // above yields 0.3 s; any negative result becomes 0.
        return Mathf.Max(0f, _mean + Mathf.Sqrt(_variance) * normal);
    }
}
