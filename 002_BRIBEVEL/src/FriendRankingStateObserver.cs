/// <summary>
/// Receives friend battle invite, accept and cancel events, and enables or disables buttons.
/// </summary>
public interface FriendRankingStateObserver {
    void InviteSend(BattleTeamMemberInfo entry);
    void AcceptSend(BattleTeamMemberInfo entry);
    void CancelSend(BattleTeamMemberInfo entry);
    void CancelReceived(string matchId);
    void DisableButtons();
    void EnableButtons();
}
