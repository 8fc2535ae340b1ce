/// <summary>
/// Receives battle requests and cancellations, plus match info with a gameplay client.
/// </summary>
public interface IBattleRequestObserver {
    void ReceivedRequest(BattleRequestInfo info);
    void ReceivedCancel(BattleRequestInfo info);
    void ReceivedMatchInfo(MatchmakingData data, IGameplayClient gameplayClient);
}
