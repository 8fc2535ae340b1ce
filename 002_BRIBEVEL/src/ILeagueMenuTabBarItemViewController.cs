/// <summary>
/// League tab that is both its item and its controller, bound to a LeagueMenuTabBarItemView.
/// </summary>
public interface ILeagueMenuTabBarItemViewController : ITabBarItemViewController, ILeagueMenuTabBarItem
{
    void SetupTabItemView(LeagueMenuTabBarItemView tabBarItemView);
}
