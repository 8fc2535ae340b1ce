/*
 * A ranking popup that works in two modes. SetupCurrentRanking sets the new-position title and
 * stores a close callback. SetupLastWeekRanking sets the last-week title and hides the finish and
 * clock texts. SetRankingInfo shows the league name and passes entries and zone sizes to the
 * scroll view. ForceClose and ExitClicked call two separate stored actions and do nothing if
 * either is unset.
 */
using System;
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class LeagueRankingPopupView : RegularView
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
    private LeagueRankingScrollView _ranking;
    [SerializeField]
    private GameObject _rankingHolder;

    private Action _closeCallback;
    private Action _exitAction;

    public void SetupCurrentRanking(Action closeCb)
    {
        _closeCallback = closeCb;
        _title.text = BRIBEVEL.Modules.LocalizationManager.Instance.GetLocalizedString("league_new_ranking_position");
    }

    public void ForceClose()
    {
        _closeCallback?.Invoke();
    }

    public void SetupLastWeekRanking()
    {
        _title.text = BRIBEVEL.Modules.LocalizationManager.Instance.GetLocalizedString("league_last_week_standings");
        _leagueFinishes.gameObject.SetActive(false);
        _clockText.gameObject.SetActive(false);
    }

    public void SetRankingInfo(string leagueName, IList<LeaguePlayerEntry> entries, int promotionZoneSize, int demotionZoneSize)
    {
        _leagueName.text = leagueName;
        _ranking.SetRankingInfo(entries, promotionZoneSize, demotionZoneSize);
    }

    /// <summary>
    /// Passes a callback that takes a string and a Texture2D receiver on to the ranking list.
    /// </summary>
    public void SetupPictureCallback(Action<string, Action<Texture2D>> callback)
    {
        _ranking.SetPictureCallback(callback);
    }

    public void SetupCallback(Action exitAction)
    {
        _exitAction = exitAction;
    }

    public void ExitClicked()
    {
        _exitAction?.Invoke();
    }
}
