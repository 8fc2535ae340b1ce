/*
 * On a notification click, creates a league hub controller, presents it from the given presenter
 * and calls Show(1) on it. The hub's close callback dismisses and destroys it.
 */
using UI;

public class PresentFriendsLeagueNotificationClickBehaviour : INotificationClickBehaviour
{
    private ViewController _presenter;
    private ViewControllerFactory _viewControllerFactory;

    public PresentFriendsLeagueNotificationClickBehaviour(ViewController presenter, ViewControllerFactory viewControllerFactory)
    {
        _viewControllerFactory = viewControllerFactory;
        _presenter = presenter;
    }

    public void ClickPerformed()
    {
        Logger.LogError("Performing Main Menu behaviour on notification click");

        LeagueHubViewController leagueVc = _viewControllerFactory.CreateLeagueHubViewController();
        // The lambda captures this click's leagueVc, so closing a hub cleans up only that hub.
        leagueVc.SetCloseCallback(delegate () {
            leagueVc.DismissViewController();
            leagueVc.Destroy();
        });

        _presenter.PresentViewController(leagueVc);
        leagueVc.Show(1);
    }
}
