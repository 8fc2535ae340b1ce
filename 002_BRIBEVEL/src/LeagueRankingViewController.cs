/*
 * Shows the current league's ranking tab. Present fills the league name and color from the league
 * cache, starts a countdown that refreshes once per second, and asks the leagues client for the
 * top ranking. When the ranking arrives, it fills the list together with the reward infos from the
 * leagues config. From the tab the player can open a divisions view, which replaces this view
 * inside the hub's tab object and calls Present again when closed. The player can also tap a
 * ranking bag to open a popup with its card odds. Dismiss hides the view and stops only the
 * countdown started by the latest Present.
 */
using UnityEngine;
using System.Collections;
using System;
using BRIBEVEL.Modules;
using DesperateDevs.Utils;
using System.Collections.Generic;

public class LeagueRankingViewController : TabBarItemViewController<LeagueRankingView>, ILeagueMenuTabBarItemViewController
{
    private LeagueMenuTabBarItemView _tabView;
    private IMetagamePlayerLeagueCacheReadonly _leagueCache;
    private MetagameLeaguesClient _leaguesClient;
    private MetagamePictureClient _pictureClient;
    private MetagameLeaguesConfig _leaguesConfig;
    private ViewControllerFactory _viewControllerFactory;
    private CoroutineWrapper _coroutineWrapper;
    private Coroutine _leagueTimeUpdateCoroutine;
    /// <summary>
    /// Non-null only while the divisions view opened from this tab is showing.
    /// </summary>
    private UI.ViewController _divisionsVc;
    private MetagameBagsConfig _bagsConfig;
    private MetagameTourConfig _tourConfig;
    private BagAssetsFactory _bagAssetsFactory;

    public LeagueRankingViewController(LeagueRankingView viewPrefab, ViewControllerFactory viewControllerFactory, IMetagamePlayerLeagueCacheReadonly leagueCache, MetagameLeaguesClient leaguesClient, MetagamePictureClient pictureClient, MetagameLeaguesConfig leaguesConfig, MetagameBagsConfig bagsConfig, MetagameTourConfig tourConfig, CoroutineWrapper coroutineWrapper, BagAssetsFactory bagAssetsFactory) : base(viewPrefab)
    {
        _leagueCache = leagueCache;
        _leaguesClient = leaguesClient;
        _pictureClient = pictureClient;
        _viewControllerFactory = viewControllerFactory;
        _leaguesConfig = leaguesConfig;
        _bagsConfig = bagsConfig;
        _tourConfig = tourConfig;
        _coroutineWrapper = coroutineWrapper;
        _bagAssetsFactory = bagAssetsFactory;
    }

    public override void Present()
    {
        _view.gameObject.SetActive(true);

        _view.Setup(
            LocalizationManager.Instance.GetLocalizedString(_leagueCache.NameKey),
            LeagueUtils.GetLeagueColor(_leagueCache.Type));

        _view.SetupViewDivisionsCallback(
            DisplayDivisionsView);

        _view.SetPictureCallback(
            PictureCallback);

        _leagueTimeUpdateCoroutine = _coroutineWrapper.StartCoroutine(UpdateRemainingTime());

        // The bag-click callback is hooked up only inside the response, so bags react to taps only
        // after ranking data has arrived.
        _leaguesClient.GetTopnLeague(
            (LeagueRanking ranking) =>
            {
                _view.SetupRankingBagClickedCallback(
                    RankingBagClicked);

                _view.SetRankingInfo(
                    ranking.Entries, 
                    _leaguesConfig.GetLeagueInfo(_leagueCache.Type).RewardInfos,
                    ranking.Promotion, 
                    ranking.Demotion,
                    _bagAssetsFactory);
            });
    }

    /// <summary>
    /// Any open divisions view is torn down before the base teardown, so it does not outlive this
    /// tab.
    /// </summary>
    public override void DismissImplementation()
    {
        _divisionsVc?.DismissImplementation();
        base.DismissImplementation();
    }

    /// <summary>
    /// This hides the view instead of destroying it, which lets Present show it again.
    /// DisplayDivisionsView relies on this to hide the ranking while divisions are shown.
    /// </summary>
    public override void Dismiss()
    {
        _view.gameObject.SetActive(false);

        _coroutineWrapper.StopCoroutine(_leagueTimeUpdateCoroutine);
    }

    public string GetName()
    {
        return _view.GetName();
    }

    public Sprite GetIcon()
    {
        return _view.GetIcon();
    }

    public void SetupTabItemView(LeagueMenuTabBarItemView tabBarItemView)
    {
        _tabView = tabBarItemView;
    }

    /// <summary>
    /// The loop never ends on its own and runs until Dismiss stops it. The realtime wait ignores
    /// Time.timeScale and is created once and reused. Example: 90061 seconds left shows 1 day, 1
    /// hour, 1 minute, and the leftover second is dropped.
    /// </summary>
    private IEnumerator UpdateRemainingTime()
    {
        var wfs = new WaitForSecondsRealtime(1f);
        while (true)
        {
            int secondsLeft = _leagueCache.LeagueSecondsLeft();

            // A league that has already ended would give a negative span, so it is clamped to show
            // 0 days, 0 hours and 0 minutes.
            if (secondsLeft < 0)
            {
                secondsLeft = 0;
            }

            TimeSpan remainingTime = TimeSpan.FromSeconds(secondsLeft);

            _view.SetRemainingTime(remainingTime.Days, remainingTime.Hours, remainingTime.Minutes);

            yield return wfs;
        }
    }

    /// <summary>
    /// The divisions controller is parented under the hub's tab object with worldPositionStays
    /// false, so it keeps its local layout. It gets a close callback and league data, is presented,
    /// and is stored. The ranking view is then hidden and its countdown stopped.
    /// </summary>
    private void DisplayDivisionsView()
    {
        LeagueDivisionsViewController divisionsVc = _viewControllerFactory.CreateLeagueDivisionsViewController();

        divisionsVc.View().transform.SetParent(GetViewHolder(), false);

        // On close, the divisions view is dismissed from the tab bar controller and destroyed, the
        // field is cleared, and the ranking is presented again, which restarts the countdown and
        // refetches the ranking.
        divisionsVc.Setup(() =>
        {
            TabBarViewController.ViewController().DismissViewController(divisionsVc);
            divisionsVc.Destroy();
            _divisionsVc = null;
            Present();
        });
        divisionsVc.Setup(_leaguesConfig.LeaguesInfo, _leagueCache.Type);

        divisionsVc.PresentImplementation();

        _divisionsVc = divisionsVc;

        Dismiss();
    }

    /// <summary>
    /// The tab bar controller's view must be a LeagueHubView. Otherwise the as cast yields null and
    /// GetTabObject throws.
    /// </summary>
    private Transform GetViewHolder()
    {
        return (TabBarViewController.ViewController().View() as LeagueHubView).GetTabObject().transform;
    }

    /// <summary>
    /// The bag asset, bag config and tour all come from lookups by type or id. The dictionary
    /// indexers below throw if the tour id, "rare" or "epic" is missing. The rare and epic counts
    /// are truncated products: odds of 0.3 with 5 cards give (int)1.5, which is 1.
    /// </summary>
    private void RankingBagClicked(string bagType, string bagTourId)
    {
        MetagameBagAssets bagAssets = _bagAssetsFactory.GetBagAssetsByType(bagType);
        MetagameBagConfig bagConfig = _bagsConfig.GetMatchBagConfigWithType(bagType);
        // The localized tour label is lowercased and then only its first letter is uppercased.
        string tourName = (LocalizationManager.Instance.GetLocalizedString(
                    "tour_label", _tourConfig.GetTourById(bagTourId).TourNumber)).ToLower().UppercaseFirst();

        int cardCount = bagConfig.PrizePerTour[bagTourId].NumberOfRandomItems;
        float rareOdds = bagConfig.RarityToProbability["rare"];
        float epicOdds = bagConfig.RarityToProbability["epic"];

        ShopBagsInfo bagInfo = new ShopBagsInfo(null, bagAssets.displayName, null, bagAssets.bagSprite, -1,
                             tourName, cardCount, (int)(rareOdds * cardCount), (int)(epicOdds * cardCount));
        BagRankingContentViewController popup = _viewControllerFactory.CreateRankingBagPopupController(bagInfo);
        popup.CloseFunction = (() =>
        {
            TabBarViewController.ViewController().DismissViewController(popup);
        });
        TabBarViewController.ViewController().PresentViewController(popup);
    }

    private void PictureCallback(string url, Action<Texture2D> callback)
    {
        // For a null or empty url the method returns without calling the callback, so no picture
        // is loaded. Fetch errors are only logged.
        if (string.IsNullOrEmpty(url))
        {
            return;
        }

        _pictureClient.GetPicture(url, callback,
            error => Logger.LogError(string.Format("Failed to update league ranking with profile picture at {0} - {1}", url, error)));
    }
}
