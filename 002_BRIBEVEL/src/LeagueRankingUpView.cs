/*
 * Popup showing the player's new league position. It sets the title and league name, hands the
 * ranking to its scroll view and runs the swap animation as a coroutine on this component.
 * SetRankingInfo has to come before StartSwapAnimation, because the animation looks up cells the
 * scroll view created there.
 */
using BRIBEVEL.Modules;
using UI;
using UnityEngine;
using UnityEngine.UI;
using System;
using EnhancedUI.EnhancedScroller;
using System.Collections.Generic;
using System.Collections;

public class LeagueRankingUpView : RegularView
{
    [SerializeField]
    private Text _title;

    [SerializeField]
    private Text _leagueName;

    [SerializeField]
    private Text _leagueFinishes;

    [SerializeField]
    private Text _clockText;

    [SerializeField]
    private LeagueRankingUpScrollView _ranking;

    [SerializeField]
    private GameObject _rankingHolder;

    private Action _exitAction;

    public void SetupCurrentRanking(Action closeCb)
    {
        _exitAction = closeCb;

        _title.text = LocalizationManager.Instance.GetLocalizedString("league_new_ranking_position");
    }

    public void SetRankingInfo(string leagueName, IList<LeaguePlayerEntry> entries, int promotionZoneSize, int demotionZoneSize, int previousPos, int newPos)
    {
        _leagueName.text = leagueName;
        _ranking.SetRankingInfo(entries, promotionZoneSize, demotionZoneSize, previousPos, newPos);
    }

    /// <summary>
    /// SetupCurrentRanking also stores the exit action, so whichever of the two runs last wins.
    /// </summary>
    public void SetupCallback(Action exitAction)
    {
        _exitAction = exitAction;
    }

    public void ExitClicked()
    {
        _exitAction?.Invoke();
    }

    public void StartSwapAnimation()
    {
        StartCoroutine(_ranking.StartSwapAnimation());
    }
}
