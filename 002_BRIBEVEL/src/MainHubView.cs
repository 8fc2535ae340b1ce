/*
 * Main hub canvas view. It forwards tab selection and tab creation to the main tab bar. Each frame
 * it checks whether the shop expiry time has passed, and it calls the update callback once per
 * SetupShopExpiration.
 */
using System;
using UI;
using UnityEngine;

//Present the main screen, which contains a top bar with virtual currencies information, a tabbar and a settings button
public class MainHubView : UI.CanvasView, ITabBarSelector
{
    [SerializeField]
    private GameObject _tabs;

    [SerializeField]
    private MainMenuTabBarView mainTabBar;

    public void SetupShopExpiration(DateTime shopExpirationDate, Action updateShopCallback)
    {
        _updateShopCallback = updateShopCallback;
        _shopExpirationDate = shopExpirationDate;
        // Re-arms the one-shot check. Before the first setup the flag starts true, so Update does
        // nothing.
        _waitingUpdate = false;
    }

    private Action _updateShopCallback;
    private DateTime _shopExpirationDate;

    public GameObject GetTabObject()
    {
        return _tabs;
    }

    public void SelectTab(int index)
    {
        mainTabBar.SelectTab(index);
    }

    public void SelectTabInitial(int index)
    {
        SelectTab(index);
    }

    public void DeselectTab(int index)
    {
        mainTabBar.DeselectTab(index);
    }

    public void AddTab(Sprite iconSprite, string name, System.Action callback)
    {
        mainTabBar.AddTab(iconSprite, name, callback);
    }

    public MainMenuTabBarItemView GetItemViewAtIndex(int index)
    {
        return mainTabBar.GetItemViewAtIndex(index);
    }

    public void ClickedMoreCoins()
    {
    }

    public void ClickedMoreGems()
    {
    }

    public void ClickedSettings()
    {
    }

    #region Unity Functions
    void Update()
    {
        // DateTime.Now is local time, so the expiry date is compared as local time. After firing,
        // the flag blocks further calls until the next SetupShopExpiration.
        if (!_waitingUpdate && DateTime.Now > _shopExpirationDate)
        {
            if (_updateShopCallback != null)
            {
                _updateShopCallback();
            }
            _waitingUpdate = true;
        }
    }
    #endregion

    private bool _waitingUpdate = true;
}
