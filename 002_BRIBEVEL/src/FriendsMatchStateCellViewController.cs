/*
 * Drives one match-state row and reacts to ranking-wide events as an observer. Each row remembers
 * its friend, whether it is an invited row, and its match id. When the player invites, accepts or
 * cancels elsewhere, rows other than the affected one hide their accept button, and invited rows
 * show it again after a cancel. A cancel from the other side runs the row's cancelReceived
 * callback only for the matching id.
 */
using UI;

public class FriendsMatchStateCellViewController : UI.ViewControllerImplementation<FriendsMatchStateCellView>,
        FriendRankingStateObserver
{
    /// <summary>
    /// Called with Equals in InviteSend, so a setup method must run first or that call throws on
    /// null.
    /// </summary>
    private BattleTeamMemberInfo _relativeEntry;
    private bool _isInviteCell;
    private string _matchId;
    private System.Action _cancelReceived;

    public FriendsMatchStateCellViewController(FriendsMatchStateCellView viewPrefab) : base(viewPrefab)
    {
    }

    #region ViewController

    public override void Present()
    {
    }

    public override void Dismiss()
    {
    }

    #endregion


    public void SetMatchId(string matchId)
    {
        // Set apart from setup; CancelReceived stays silent until this is called with the row's
        // match id.
        _matchId = matchId;
    }
    public void SetupWaitingCell(BattleTeamMemberInfo friend, System.Action cancel, System.Action cancelReceived)
    {
        _relativeEntry = friend;
        cwb.SetupWaitingCell(friend, cancel);
        _isInviteCell = false;
        _cancelReceived = cancelReceived;
    }

    public void SetupInvitedCell(BattleTeamMemberInfo friend, System.Action accept, System.Action reject, System.Action cancelReceived)
    {
        _relativeEntry = friend;
        cwb.SetupInvitedCell(friend, accept, reject);
        _isInviteCell = true;
        _cancelReceived = cancelReceived;
    }

    public void show()
    {
        cwb.gameObject.SetActive(true);
    }

    public void hide()
    {
        cwb.gameObject.SetActive(false);
    }

    #region FriendRankingStateObserver
    public void InviteSend(BattleTeamMemberInfo entry)
    {
        // Inviting another friend hides this row's accept button; inviting this row's friend
        // leaves it as is.
        if (!_relativeEntry.Equals(entry))
            cwb.HideAccept();
    }

    public void AcceptSend(BattleTeamMemberInfo entry)
    {
        // Every row loses its accept button, and the accepted row also relabels reject to Cancel.
        cwb.HideAccept();
        if (entry.Equals(_relativeEntry))
            cwb.UpdateDueAccept();
    }

    public void CancelSend(BattleTeamMemberInfo entry)
    {
       if (_isInviteCell)
            cwb.ShowAccept();
    }

    public void CancelReceived(string matchId)
    {
        // String equality; a row whose match id was never set matches only a null id.
        if (_matchId == matchId)
            _cancelReceived();
    }
    #endregion

    public void DisableButtons()
    {
        cwb.DisableButtons();
    }

    public void EnableButtons()
    {
        cwb.EnableButtons();
    }
}
