/*
 * Feeds battle requests into the notification view. For a new request it picks the opponent's side
 * and fetches that player's picture if there is a URL. Only then does it queue the notification,
 * so the banner appears after the picture request succeeds or fails.
 */
using UI;
using UnityEngine;

public class FriendInviteNotificationViewController : ViewControllerImplementation<FriendInviteNotificationView>,
    IBattleRequestObserver

{
    private MetagamePictureClient _pictureClient;
    private MetagameBattleRequestsClient _battleRequestsClient;

    public FriendInviteNotificationViewController(FriendInviteNotificationView viewPrefab) : base(viewPrefab)
    {
        // Gives NotificationClicked a target before any real behaviour is supplied.
        cwb.SetNotificationClickBehaviour(new NullNotificationClickBehaviour());
    }

    public void Setup(MetagameBattleRequestsClient battleRequestsClient, MetagamePictureClient pictureClient)
    {
        _pictureClient = pictureClient;
        _battleRequestsClient = battleRequestsClient;
        // Must run before NotifyPendingRequests, which reads _battleRequestsClient.
        _battleRequestsClient.RegisterUniqueObserver(this);
    }

    public void SetNotificationClickBehaviour(INotificationClickBehaviour notificationClickBehaviour)
    {
        cwb.SetNotificationClickBehaviour(notificationClickBehaviour);
    }

    #region ViewController

    public override void Present()
    {
    }

    public override void Dismiss()
    {
    }

    #endregion

    public void NotifyPendingRequests()
    {
        // For each request the opponent is TeamB when TeamA is the player, otherwise TeamA; these
        // are queued without pictures.
        cwb.Notify(_battleRequestsClient.GetRequests().ConvertAll(e => e.TeamA.IsPlayer? e.TeamB : e.TeamA));
    }

    #region BattleRequestObserver
    public void ReceivedRequest(BattleRequestInfo info)
    {
        var opponent = info.TeamA.IsPlayer? info.TeamB : info.TeamA;

        if (string.IsNullOrEmpty(opponent.ImageUrl))
        {
            cwb.Notify(opponent, null);
            return;
        }
        _pictureClient.GetPicture(opponent.ImageUrl, img =>
        {
            cwb.Notify(opponent, img);
        }, msg =>
        {
            cwb.Notify(opponent, null);
        });
    }

    public void ReceivedCancel(BattleRequestInfo info)
    {
    }

    public void ReceivedMatchInfo(MatchmakingData data, IGameplayClient gameplayClient)
    {
    }
    #endregion
}
