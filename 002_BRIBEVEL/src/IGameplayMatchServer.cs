/*
 * Contract for the server side of a running match. Events carry client inputs, per-id requests
 * (resync, cheat handicap reach, power dump, raw player deck) and spectator joins and leaves. The
 * Send methods push ball, player, game or emoji state to a list of short ids, and the Received
 * methods take inputs and access-token cheat requests.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Networking;

public interface IGameplayMatchServer
{
    event Action<InputMessage> OnInputsHandler;
    event Action<short> OnResyncHandler;
    event Action<short> OnCheatHandicapReachHandler;
    event Action<short> OnCheatPowerDumpHandler;
    event Action<short, IEnumerable<ServerItem>> OnCheatRawPlayerDeckHandler;
    event Action<short> OnSpectatorJoinHandler;
    event Action<short> OnSpectatorLeftHandler;
    /// <summary>
    /// The last parameter is a callback taking a JsonObject, so a subscriber gets a way to answer
    /// along with the match-end strings and ints.
    /// </summary>
    event Action<string, string, string, int, int, string, List<string>, Action<SimpleJson.JsonObject>> OnMatchEndedHandler;

    void SendStartGame();
    /// <summary>
    /// Unlike SendReplayMatchEnd, this also takes forfeiter ids and the recorded Replay.Input array
    /// besides the per-Team scores.
    /// </summary>
    void SendMatchEnd(IDictionary<Team, int> scores, List<int> forfeiterIds, Replay.Input[] inputs);
    void SendReplayMatchEnd(IDictionary<Team, int> scores);
    void SendBallStateChange(BallRemoteStateComponent ballState, List<short> ids);
    void SendPlayerStateChange(PlayerRemoteStateComponent playerState, List<short> ids);
    void SendGameStateChange(GameStateRemoteStateComponent gameState, List<short> ids);
    void SendEmoji(EmojiInputComponent emoji, List<short> ids);
    void ReceivedInputs(InputMessage inputs);
    void ReceivedCheatPowerDump(string accessToken);
    void ReceivedCheatRawPlayerDeck(string accessToken);

    void ReceivedReadyForMatch(NullMessage message, INetworkConnection connection);
}
