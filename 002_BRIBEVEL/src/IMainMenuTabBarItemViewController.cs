/// <summary>
/// Main menu tab that is both its item and its controller, bound to a MainMenuTabBarItemView.
/// </summary>
public interface IMainMenuTabBarItemViewController : ITabBarItemViewController, IMainMenuTabBarItem
{
    void SetupTabItemView(MainMenuTabBarItemView tabBarItemView);
}
