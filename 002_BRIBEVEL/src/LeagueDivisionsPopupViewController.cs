/*
 * Drives the league-change popup. SetupChangeLeague stores the old and new league types and picks
 * a localized promoted, stay or demoted message by comparing their difficulties. It then builds
 * the view at the old league. Present later animates the avatar from the old league to the new
 * one, so SetupChangeLeague must be called before Present.
 */
using System;
using System.Collections.Generic;

public class LeagueDivisionsPopupViewController : UI.ViewControllerImplementation<LeagueDivisionsPopupView>
{
    private string _oldLeagueType;
    private string _newLeagueType;

    public LeagueDivisionsPopupViewController(LeagueDivisionsPopupView viewPrefab) : base(viewPrefab)
    {

    }

    public override void Present()
    {
        _view.AnimateChangeLeague(_oldLeagueType, _newLeagueType);
    }

    public override void Dismiss()
    {
    }

    public void SetupChangeLeague(IList<LeagueInfoHolder> leagueInfos, string oldLeagueType, string newLeagueType)
    {
        _oldLeagueType = oldLeagueType;
        _newLeagueType = newLeagueType;

        string outcome = null;
        // Example: new difficulty 3 against old difficulty 2 gives a positive result, so the
        // promoted text is shown. A type that is not in the list counts as -1.
        var compared = FindLeagueDifficulty(leagueInfos, newLeagueType).CompareTo(FindLeagueDifficulty(leagueInfos, oldLeagueType));
        if (compared > 0)
        {
            outcome = BRIBEVEL.Modules.LocalizationManager.Instance.GetLocalizedString("league_division_promoted");
        }
        else if (compared == 0)
        {
            outcome = BRIBEVEL.Modules.LocalizationManager.Instance.GetLocalizedString("league_division_stay");
        }
        else
        {
            outcome = BRIBEVEL.Modules.LocalizationManager.Instance.GetLocalizedString("league_division_demoted");
        }
        // Builds the list at the old league type, so the avatar starts on the old cell before
        // Present moves it.
        _view.Setup(leagueInfos, outcome, oldLeagueType);
    }

    public void SetupCallback(Action exitAction)
    {
        _view.SetupCallback(exitAction);
    }

    /// <summary>
    /// Checks every entry without stopping early, so the last matching entry wins. Returns -1 when
    /// nothing matches.
    /// </summary>
    private int FindLeagueDifficulty(IList<LeagueInfoHolder> leagueInfos, string type)
    {
        var result = -1;
        for (var i = 0; i < leagueInfos.Count; i++)
        {
            if (leagueInfos[i].Type.Equals(type))
            {
                result = leagueInfos[i].Difficulty;
            }
        }
        return result;
    }
}
