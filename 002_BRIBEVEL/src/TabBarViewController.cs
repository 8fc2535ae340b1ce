/*
 * Generic tab bar that keeps tab controllers in the order they were added, along with the selected
 * index. It parents each tab's view under the host view's tab object and switches tabs by
 * dismissing the old one and presenting the new one, updating the view's selection and HasFocus.
 */
using System.Collections.Generic;
using UI;

public abstract class TabBarViewController<T> : SceneViewControllerImplementation<T>, ITabBarViewController where T : View, ITabBarSelector
{
    private List<ITabBarItemViewController> _viewControllers;
    private int _selectedIndex;

    public int ShownIndex
    {
        get { return _selectedIndex; }
    }

    public TabBarViewController(T viewPrefab) : base(viewPrefab)
    {
        _viewControllers = new List<ITabBarItemViewController>();
    }

    public UI.ViewController ViewController()
    {
        return this;
    }

    public void AddViewController(ITabBarItemViewController viewController)
    {
        // Hosts other than MainHubView are treated as LeagueHubView. New tabs start hidden and
        // unfocused until shown.
        if (_view is MainHubView)
        {
            viewController.ViewController().View().gameObject.transform.SetParent((_view as MainHubView).GetTabObject().transform, false);
        }
        else
        {
            viewController.ViewController().View().gameObject.transform.SetParent((_view as LeagueHubView).GetTabObject().transform, false);
        }
        viewController.ViewController().View().gameObject.SetActive(false);
        _viewControllers.Add(viewController);
        viewController.TabBarViewController = this;
        viewController.HasFocus = false;
    }

    public virtual void Show(int index)
    {
        // Selecting the current tab is a no-op; _selectedIndex starts at 0, so the first switch
        // dismisses tab 0.
        if (index != _selectedIndex)
        {
            _view.DeselectTab(_selectedIndex);
            _viewControllers[_selectedIndex].ViewController().DismissImplementation();
            _viewControllers[_selectedIndex].HasFocus = false;
            _view.SelectTab(index);
            _viewControllers[index].ViewController().PresentImplementation();
            _viewControllers[index].HasFocus = true;
            _selectedIndex = index;
        }
    }

    public virtual void ShowInitial(int index)
    {
        // Unlike Show, this dismisses nothing and does not compare against the current index.
        _view.SelectTabInitial(index);
        _viewControllers[index].ViewController().PresentImplementation();
        _viewControllers[index].HasFocus = true;
        _selectedIndex = index;
    }

    public ITabBarItemViewController ViewControllerAtIndex(int index)
    {
        return _viewControllers[index];
    }

    public IList<ITabBarItemViewController> GetViewControllers()
    {
        return _viewControllers;
    }
}
