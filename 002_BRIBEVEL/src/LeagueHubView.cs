/*
 * Hub canvas that passes all tab operations to its LeagueMenuTabBarView. It also gates the close
 * button with _canClose. DisableTabs and EnableTabs switch that flag together with tab
 * interactivity, so close requests are ignored while the tabs are locked.
 */
using System;
using UI;
using UnityEngine;

public class LeagueHubView : CanvasView, ITabBarSelector
{
    [SerializeField]
    private GameObject _tabs;
    [SerializeField]
    private LeagueMenuTabBarView leagueTabBar;

    private Action _closeCallback;
    private bool _canClose = true;

    public void SetCloseCallback(Action closeCallback)
    {
        _closeCallback = closeCallback;
    }

    public GameObject GetTabObject()
    {
        return _tabs;
    }

    public void SelectTab(int index)
    {
        leagueTabBar.SelectTab(index);
    }

    public void SelectTabInitial(int index)
    {
        leagueTabBar.SelectTabInitial(index);
    }

    public void DeselectTab(int index)
    {
        leagueTabBar.DeselectTab(index);
    }

    public void AddTab(Sprite iconSprite, string name, Action callback)
    {
        leagueTabBar.AddTab(iconSprite, name, callback);
    }

    public LeagueMenuTabBarItemView GetItemViewAtIndex(int index)
    {
        return leagueTabBar.GetItemViewAtIndex(index);
    }

    /// <summary>
    /// Calls the close callback only while tabs are enabled. SetCloseCallback must have been called
    /// before.
    /// </summary>
    public void CloseCallback()
    {
        if (_canClose)
        {
            _closeCallback();
        }
    }

    public void DisableTabs()
    {
        _canClose = false;
        leagueTabBar.DisableTabs();
    }

    public void EnableTabs()
    {
        _canClose = true;
        leagueTabBar.EnableTabs();
    }

}
