/*
 * Ties FriendsRankingDialogView into the view-controller base and passes each setup, click and
 * hide call unchanged to cwb. Present and Dismiss are empty, so the view's own Start and Hide
 * control whether it is visible.
 */
using System;
using UI;
using UnityEngine;

public class FriendsRankingDialogViewController : ViewControllerImplementation<FriendsRankingDialogView>
{
    public FriendsRankingDialogViewController(FriendsRankingDialogView viewPrefab) : base(viewPrefab)
    {
    }

    public override void Present()
    {
    }

    public override void Dismiss()
    {
    }

    public void Setup(string friendName, bool canPlay, Action playCallback, Action profileCallback)
    {
        cwb.Setup(friendName, canPlay, playCallback, profileCallback);
    }

    public void SetupWatchCallback(Action watchCallback)
    {
        cwb.SetupWatchCallback(watchCallback);
    }

    /// <summary>
    /// True means the balloon opened for this cell, and false means a repeat tap closed it.
    /// </summary>
    public bool CellCliked(Transform cellPosition)
    {
        return cwb.CellCliked(cellPosition);
    }

    public void Hide()
    {
        cwb.Hide();
    }
}
