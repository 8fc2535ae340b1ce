/*
 * A screen that holds the division list. Setup passes the league data to the scroll view, and the
 * back button calls the stored callback. SetupCallbacks must run before BackClicked can be used.
 */
using System;
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class LeagueDivisionsView : RegularView
{
    private Action _clickedBack;
    [SerializeField]
    private LeagueDivisionsScrollView _divisionsHolderView;

    public void SetupCallbacks(Action clickedBack)
    {
        _clickedBack = clickedBack;
    }

    public void Setup(IList<LeagueInfoHolder> leagueInfos, string type)
    {
        _divisionsHolderView.Setup(leagueInfos, type);
    }

    public void BackClicked()
    {
        _clickedBack();
    }
}
