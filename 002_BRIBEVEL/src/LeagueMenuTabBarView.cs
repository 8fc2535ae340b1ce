/*
 * Holds the league tab items. AddTab instantiates one prefab per tab under the root panel and
 * appends it, so a tab's index is its add order. Every other method addresses tabs by that index.
 * Awake creates the list, so tabs can only be added after the component has awoken.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LeagueMenuTabBarView : MonoBehaviour
{
    [SerializeField]
    private RectTransform rootPanel;
    [SerializeField]
    private GameObject itemPrefab;

    private IList<LeagueMenuTabBarItemView> _tabViews;

    private void Awake()
    {
        _tabViews = new List<LeagueMenuTabBarItemView>();
    }

    public GameObject AddTab(Sprite iconSprite, string name, Action callback)
    {
        var item = Instantiate(itemPrefab, rootPanel.transform);
        var itemView = item.GetComponent<LeagueMenuTabBarItemView>();
        _tabViews.Add(itemView);
        itemView.Setup(iconSprite, name, callback);

        return item;
    }

    /// <summary>
    /// The index must be within the tabs added so far, or the list indexer throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public void SelectTab(int index)
    {
        _tabViews[index].Select();
    }

    public void SelectTabInitial(int index)
    {
        _tabViews[index].SelectInitial();
    }

    public void DeselectTab(int index)
    {
        _tabViews[index].Deselect();
    }

    public LeagueMenuTabBarItemView GetItemViewAtIndex(int index)
    {
        return _tabViews[index];
    }

    public void DisableTabs()
    {
        foreach (var item in _tabViews)
        {
            item.SetEnable(false);
        }
    }

    public void EnableTabs()
    {
        foreach (var item in _tabViews)
        {
            item.SetEnable(true);
        }
    }

}
