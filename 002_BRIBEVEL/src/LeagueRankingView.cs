/*
 * League tab page showing the league label and colour, the time left and a ranking list. It stores
 * the click handlers it receives and passes them, the reward data and the entries to
 * LeagueRankingScrollView. It also supplies the tab's name and icon through ILeagueMenuTabBarItem.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using EnhancedUI.EnhancedScroller;
using System.Collections.Generic;
using BRIBEVEL.Modules;
using UI;

public class LeagueRankingView : CanvasView, ILeagueMenuTabBarItem
{
    [SerializeField]
    private Sprite _trophySprite;

    [SerializeField]
    private LeagueRankingScrollView _ranking;

    [SerializeField]
    private Text _leagueLabel;

    [SerializeField]
    private Image _leagueBall;

    [SerializeField]
    private Text _finishesInLabel;

    [SerializeField]
    private Text _daysLabel;

    [SerializeField]
    private Text _hoursLabel;

    [SerializeField]
    private Text _minutesLabel;

    [SerializeField]
    private Text _viewAllDivisionsLabel;

    private Action _viewDivisionsCallback;
    private Action<string, string> _rankingBagClicked;

    public void Setup(string rankLabel, Color rankColor)
    {
        _leagueLabel.text = rankLabel;
        _leagueBall.color = rankColor;
        _finishesInLabel.text = LocalizationManager.Instance.GetLocalizedString("league_finishes_in");
        _viewAllDivisionsLabel.text = LocalizationManager.Instance.GetLocalizedString("league_view_all_divisions");
    }

    public void SetupViewDivisionsCallback(Action viewDivisionsCallback)
    {
        _viewDivisionsCallback = viewDivisionsCallback;
    }

    public void SetupRankingBagClickedCallback(Action<string, string> rankingBagClicked)
    {
        _rankingBagClicked = rankingBagClicked;
    }

    public void SetRankingInfo(IList<LeaguePlayerEntry> entries, LeagueRewardsInfo rewardsInfo, int promotionZoneSize, int demotionZoneSize, BagAssetsFactory bagAssetsFactory)
    {
        // The bag callback and reward info are set before the entries, because SetRankingInfo
        // reloads the scroller at once and cells read both while being built. The bag callback is
        // read from the field at this moment, so SetupRankingBagClickedCallback has to run before
        // this method.
        _ranking.SetBagClickedCallback(_rankingBagClicked);
        _ranking.SetLeagueRewardInfo(rewardsInfo, bagAssetsFactory);
        _ranking.SetRankingInfo(entries, promotionZoneSize, demotionZoneSize);
    }

    /// <summary>
    /// The scroll view uses the picture loader while building cells, so rows built before this is
    /// set get no picture until they are rebuilt.
    /// </summary>
    public void SetPictureCallback(Action<string, Action<Texture2D>> pictureCallback)
    {
        _ranking.SetPictureCallback(pictureCallback);
    }

    public void SetRemainingTime(int days, int hours, int minutes)
    {
        // For 2, 5 and 30 the labels read 2D, 5H and 30M.
        _daysLabel.text = $"{days}D";
        _hoursLabel.text = $"{hours}H";
        _minutesLabel.text = $"{minutes}M";
    }

    public string GetName()
    {
        return LocalizationManager.Instance.GetLocalizedString("league_tab_my_league");
    }

    public Sprite GetIcon()
    {
        return _trophySprite;
    }

    public void OnViewDivisionsClick()
    {
        // Invoked without a null check, so SetupViewDivisionsCallback must have been called first.
        _viewDivisionsCallback();
    }
}
