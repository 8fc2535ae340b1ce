/*
 * Tab-bar controller for the league hub. The constructor adapts the canvas scaler to the screen
 * shape. AddTab registers a child controller and creates its tab button, and a click on that
 * button runs the caller's action and then shows that tab. Present shows tab 0 through the initial
 * path, and Destroy destroys every child controller before the base teardown.
 */
using System;
using UI;

public class LeagueHubViewController : TabBarViewController<LeagueHubView>
{
    private ViewControllerFactory _viewControllerFactory;

    public LeagueHubViewController(ViewControllerFactory viewControllerFactory, LeagueHubView viewPrefab) : base(viewPrefab)
    {
        _viewControllerFactory = viewControllerFactory;
        SetupCanvasScaler();
    }

    /// <summary>
    /// Dismisses each child controller's implementation and does not call the base Dismiss.
    /// </summary>
    public override void Dismiss()
    {
        foreach (var tabVc in GetViewControllers())
        {
            ((ViewController)(object)tabVc).DismissImplementation();
        }
    }

    public override void Destroy()
    {
        foreach (var tabVc in GetViewControllers())
        {
            tabVc.ViewController().Destroy();
        }
        base.Destroy();
    }

    public override void Present()
    {
        ShowInitial(0);
    }

    public void SetCloseCallback(Action closeCallback)
    {
        _view.SetCloseCallback(closeCallback);
    }

    public void AddTab(ILeagueMenuTabBarItemViewController tabVc, Action showTabAction)
    {
        // Reads the count before adding, so the index equals the new controller's position; the
        // third tab added gets 2. The click closure keeps that value.
        var index = GetViewControllers().Count;
        AddViewController(tabVc);
        _view.AddTab(tabVc.GetIcon(), tabVc.GetName(), () =>
        {
            showTabAction();
            Show(index);
        });
        // Fetches the tab item by the same index. This relies on the view's tab list growing in
        // step with the controller list.
        tabVc.SetupTabItemView(_view.GetItemViewAtIndex(index));
    }

    public void DisableTabs()
    {
        _view.DisableTabs();
    }

    public void EnableTabs()
    {
        _view.EnableTabs();
    }

    /// <summary>
    /// A screen wider than the reference aspect matches height (1), otherwise width (0). Example: a
    /// 1080×1920 reference is 0.5625, and a 1080×2400 screen is 0.45, so it matches width.
    /// </summary>
    private void SetupCanvasScaler()
    {
        var scaleFactor = _view.GetComponent<UnityEngine.UI.CanvasScaler>();
        var screenAspectRatio = (float)UnityEngine.Screen.width/ (float)UnityEngine.Screen.height;
        var referenceAspectRation = scaleFactor.referenceResolution.x / scaleFactor.referenceResolution.y;
        if (screenAspectRatio > referenceAspectRation)
        {
            scaleFactor.matchWidthOrHeight = 1;
        }
        else
        {
            scaleFactor.matchWidthOrHeight = 0;
        }
    }
     
}
