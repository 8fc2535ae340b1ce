/*
 * Scene controller for the divisions screen. One Setup overload links the view's back button to
 * the caller's action, and the other passes the league data to the view. Present and Dismiss do
 * nothing.
 */
using System;
using System.Collections.Generic;
using UI;

public class LeagueDivisionsViewController : SceneViewControllerImplementation<LeagueDivisionsView>
{
    private Action _backCallback;

    public LeagueDivisionsViewController(LeagueDivisionsView viewPrefab) : base(viewPrefab)
    {
    }

    public void Setup(Action backCallback)
    {
        _backCallback = backCallback;
        // Passes its own method to the view rather than the caller's action, so _backCallback is
        // read only at click time.
        _view.SetupCallbacks(BackClicked);
    }

    public void Setup(IList<LeagueInfoHolder> leagueInfos, string type)
    {
        _view.Setup(leagueInfos, type);
    }

    public override void Present()
    {
    }

    public override void Dismiss()
    {
    }

    private void BackClicked()
    {
        _backCallback();
    }
}
