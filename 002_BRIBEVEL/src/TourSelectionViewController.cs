/*
 * Controls the tour selection screen. It fills the tour list from the player cache and tour
 * config, and turns a tour choice into one of several paths: a practice run, a remote scene
 * download, an equip-string reminder, or matchmaking paid with coins or converted gems. While
 * presented it observes the player cache and rebuilds the wallet and tour cells on every change.
 * PressedPlay is the single entry for a tour choice. The download, reminder and popup paths loop
 * back to PressedPlay or to PlayTour, which checks equipment and funds before handing off to a
 * matchmaking controller through the wireframe.
 */
using DG.Tweening;
using Spine.Unity;
using System;
using BRIBEVEL.Modules;
using UI;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class TourSelectionViewController : SceneViewControllerImplementation<TourSelectionView>
{
	/// <summary>
	/// The tour cells are built at construction, so the view is filled before Present. The wallet
	/// starts as a null controller, so cache changes before SetWalletViewController still have a
	/// target.
	/// </summary>
	public TourSelectionViewController(
		TourSelectionView viewPrefab,
		ViewControllerFactory viewControllerFactory,
		PracticeFactory practiceFactory,
		IMetagamePlayerCacheReadonly playerCache,
		IMetagamePlayerShopCacheReadonly playerShopCache,
		IPlayerInventoryCacheReadonly inventoryCache,
		MetagameTourConfig tourConfig,
		ItemConfigCollection itemConfigs,
		TourAssetsCollection tourAssetsCollection,
		SceneWireframe wireframe,
		ITennisAnalytics analytics,
		TennisAds ads,
		AsyncLoader asyncLoader,
		CoroutineWrapper coroutineWrapper,
        IAssetBundleLibrary library) : base(viewPrefab)
	{
        _walletVc = new NullWalletViewController();

		_playerCache = playerCache;
		_playerShopCache = playerShopCache;
		_inventoryCache = inventoryCache;
		_tourConfig = tourConfig;
		_itemConfigs = itemConfigs;
		_tourAssetsCollection = tourAssetsCollection;

		_viewControllerFactory = viewControllerFactory;
		_wireframe = wireframe;
		_analytics = analytics;

        _ads = ads;
        _asyncLoader = asyncLoader;
        _coroutineWrapper = coroutineWrapper;
        _practiceFactory = practiceFactory;
        _assetBundleLibrary = library;

        SetupToursCells();
    }

    public override void Present()
    {
        // Observing is tied to presentation: Present adds the observer and Dismiss removes it.
        // PlayTour's calls to Dismiss therefore stop refreshes once matchmaking takes over.
        _playerCache.AddCacheObserverCallback(PlayerCacheChanged);
    }

    public override void Dismiss()
    {
        _playerCache.RemoveObserverCallback(PlayerCacheChanged);
    }

    public void SetWalletViewController(IWalletViewController walletVc)
    {
        _walletVc = walletVc;
    }

    void PlayerCacheChanged(IMetagamePlayerCacheReadonly cache)
    {
        _walletVc.Setup(_playerCache.Coins, _playerCache.Gems, _playerCache.Trophies);
        SetupToursCells();
    }

    public void SetupExpectedScreenWidth(float width)
    {
        SetupToursCells();
        throw new MethodAccessException("This method should exist!");
    }

    void SetupToursCells()
    {
        // A player with zero total matches is treated as about to play the first match.
        bool isFirstMatchPlanned = _playerCache.TotalMatches == 0;
        TourInfoHolder unlockedTour = _tourConfig.GetHighestAffordableUnlockedTour(_playerCache.TrophiesPerTour, _playerCache.Coins);

        Action onCoinsEmpty = null;
        // The watch-video offer is attached only at 500 coins or fewer: 500 coins passes
        // WatchVideo, 501 passes null to the view.
        if (_playerCache.Coins <= 500)
            onCoinsEmpty = WatchVideo;

        _view.Setup(
            isFirstMatchPlanned, _tourConfig.GetTours(), _playerCache.TrophiesPerTour, _playerCache.Trophies, PressedPlay, PressedBack, onCoinsEmpty);
		// Focuses the view on the tour number the config returns for the player's per-tour
		// trophies and current coins.
		_view.SetCurrentTour(unlockedTour.TourNumber);
    }

    void PressedPlay(TourInfoHolder tour, TourInfoViewCell cell)
	{
        // Practice ignores the chosen tour's assets and runs in the first tour's scene.
        if (tour.IsPractice)
        {
            PlayPractice();
            return;
        }

        string sceneName = _tourAssetsCollection.GetSceneNameById(tour.TourId);
        string bundleName = _tourAssetsCollection.GetSceneAssetBundleById(tour.TourId);
        // Bundles whose name contains "remote" must be downloaded before the tour can start; all
        // others play at once.
        if (bundleName.Contains("remote"))
        {
            if (_assetBundleLibrary.IsRemoteSceneDownloaded(bundleName))
            {
                PlayTour(tour, cell);
            }
            else
            {
                // The callback given here clears the cell's downloading state and then starts the
                // tour.
                UnityWebRequestAsyncOperation operation = _assetBundleLibrary.LoadRemoteBundle(_tourAssetsCollection.GetSceneAssetBundleById(tour.TourId),
                    () => {
                        cell.SetNotDownloading();
                        PlayTour(tour, cell);
                    });

                cell.SetDownloading(() =>
                {
                    // The cell polls this for progress in percent: an operation progress of 0.42
                    // reads as 42, and 0 is reported while there is no operation.
                    return (operation != null) ? operation.progress * 100 : 0;
                });
            }
        }
        else
        {
            PlayTour(tour, cell);
        }
    }

    void PlayPractice()
    {
        _wireframe.PresentLoadingView("scene_load");
        TourInfoHolder firstTour = _tourConfig.GetTours()[0];
        string sceneName = _tourAssetsCollection.GetSceneNameById(firstTour.TourId);

        SceneLoader sceneLoader = new SceneLoader(sceneName);

        // Loaded additively, so the root scene stays loaded. Practice starts before the new scene
        // becomes active and before the "scene_load" loading view is dismissed.
        sceneLoader.Load(delegate (Scene scene)
        {
            StartPractice(sceneLoader);

            _wireframe.SetActiveScene(scene);
            _wireframe.DismissLoading("scene_load", null);
        }, LoadSceneMode.Additive);
    }

    void StartPractice(SceneLoader sceneLoader)
    {
        _wireframe.PresentLoadingView("loading");

        _coroutineWrapper.DispatchAsync(async delegate ()
        {
            // The delegate passed in is the practice exit path. It shows loading views, makes the
            // root scene active again, unloads the practice scene and presents a new main hub
            // controller.
            SceneViewController vc = _practiceFactory.CreatePracticeTimeTrial(_wireframe, delegate
            {
                _wireframe.PresentLoadingView("main_menu");
                _wireframe.PresentLoadingView("scene_unload");
                // The root scene becomes active before the practice scene is unloaded, so the
                // active scene is never the one being removed.
                _wireframe.SetActiveScene(Framework.RootScene);

                // "scene_unload" is dismissed only after the unload finishes, while the main hub
                // is presented right away without waiting for it.
                sceneLoader.Unload(delegate
                {
                    _wireframe.DismissLoading("scene_unload", null);
                });
                var newAwesomeMainHubVc = _viewControllerFactory.CreateMainHubViewController();
                _wireframe.PresentViewController(newAwesomeMainHubVc);
            });
            _wireframe.PresentViewController(vc);

        }, 0f);
    }

    void PlayTour(TourInfoHolder tour, TourInfoViewCell cell)
    {
        // The match count and the popup flag live in the MatchCounter singleton, so they outlast
        // this controller.
        int matchCounter = MatchCounter.GetInstance().GetMatchCount();

        PlayerItemInfo t = _inventoryCache.Deck.Items[ItemType.STRING];
        // Looks up the string slot in the equipped deck and the category of the item in it.
        var c = _itemConfigs.GetItemConfig(t.ItemId).MetagameInfo.Category;

        // && binds tighter than ||, so the reminder opens whenever the string has no copies left.
        // It also opens for a string that is not consumable on match counts 2, 7, 12 and so on
        // (count % 5 == 2), if the reminder has not been shown yet. Example: count 7,
        // non-consumable, flag false opens it; count 8 does not.
        if (t.CopiesOwned <= 0 || !c.Is(ItemCategory.CONSUMABLEITEM) && (matchCounter == 2 || matchCounter % 5 == 2) && MatchCounter.GetInstance().PresentedPopup == false)
        {
            // Returns before the analytics event below; the reminder's callbacks re-enter
            // PressedPlay.
            PresentEquipConsumableViewController(tour, cell);
            return;
        }


        // Coins equal to the fee are enough.
        if (CanAffordTourMatch(tour))
        {
            // Dismiss stops cache observing before matchmaking is presented.
            Dismiss();

            MatchmakingViewController matchMakingVc = _viewControllerFactory.CreateMatchmakingViewController();
            matchMakingVc.Setup(tour, _tourAssetsCollection.GetTourAssetsById(tour.TourId), false);
            _wireframe.PresentViewController(matchMakingVc);
        }
        else
        {
            // Example: a fee of 300 with 120 coins needs 180 coins, which MetagameUtil turns into
            // a gem price using the shop cache.
            int coinsNeeded = tour.EntryFee - _playerCache.Coins;
            int gemsCost = MetagameUtil.CoinsToGems(_playerShopCache, coinsNeeded);
            IGenericPopupViewController popupVc = _viewControllerFactory.CreateGenericPopupViewController();
            popupVc.Setup(
                BRIBEVEL.Modules.LocalizationManager.Instance.GetLocalizedString("popup_missing_gold_title"),
                BRIBEVEL.Modules.LocalizationManager.Instance.GetLocalizedString("popup_missing_gold_description",
                    tour.EntryFee,
                    _playerCache.Coins,
                    gemsCost
                    )
            );

            popupVc.SetupSingleButton(BRIBEVEL.Modules.LocalizationManager.Instance.GetLocalizedString("popup_button_ok"),
                async delegate
                {
                    popupVc.DismissViewController();
                    popupVc.Destroy();
                    // With enough gems, matchmaking is set up with its third argument true, unlike
                    // the coin path above, which passes false.
                    if (gemsCost <= _playerCache.Gems)
                    {
                        Dismiss();

                        MatchmakingViewController matchMakingVc = _viewControllerFactory.CreateMatchmakingViewController();
                        matchMakingVc.Setup(tour, _tourAssetsCollection.GetTourAssetsById(tour.TourId), true);
                        _wireframe.PresentViewController(matchMakingVc);
                    }
                    else
                    {
                        // Otherwise a gem promotion popup is made for the missing gems with
                        // "EnterFee". Its close callback dismisses and destroys it, and a purchase
                        // only reports the gem change to analytics.
                        GemsPromotionViewController gemsPromoPopupVc = _viewControllerFactory.CreateGemsPromotionViewController(gemsCost, "EnterFee");

                        gemsPromoPopupVc.SetupCallbacks(
                            delegate ()
                            {
                                DismissViewController(gemsPromoPopupVc);
                                gemsPromoPopupVc.Destroy();
                            },
                            delegate (ShopGemsInfo gemsInfo)
                            {
                                _analytics.GemsVariation(gemsInfo.cellReward, "GemsPromotionForEnterTour");
                            },
                            delegate () { }
                         );

                        PresentViewController(gemsPromoPopupVc);
                    }
                },
                delegate
                {
                    // The popup's second callback closes it without entering the tour.
                    popupVc.DismissViewController();
                    popupVc.Destroy();
                }
            );

            PresentViewController(popupVc);
        }

        // Reported on both the affordable and the unaffordable path, but not when the equip
        // reminder returned early.
        _analytics.PressedEnterTour(tour.EntryFee, _playerCache.Coins, tour.TourNumber, _playerCache.Trophies, tour.WinTrophies);
    }

    async void PresentEquipConsumableViewController(TourInfoHolder tour, TourInfoViewCell cell)
    {
        // Setting the flag first keeps the count-based reminder from reopening. The out-of-copies
        // case in PlayTour ignores this flag.
        MatchCounter.GetInstance().PresentedPopup = true;
        EquipConsumableViewController vc = _viewControllerFactory.CreateEquipConsumableViewController();

        vc.Setup(
            delegate
            {
                // If the string still has no copies when this callback runs, a fixed item id is
                // requested for equipping, and PressedPlay is retried once that request calls
                // back. In every case the popup is then dismissed and destroyed.
                if (_inventoryCache.Deck.Items[ItemType.STRING].CopiesOwned <= 0)
                {
                    vc.RequestEquipItem(
                        "33cdfa58-11a7-472b-a409-c3ce53375b6b",
                        delegate
                        {
                            PressedPlay(tour, cell);
                        }
                    );
                }
            
                vc.DismissViewController();
                vc.Destroy();
            }
        );
 
        // The tour callback retries the whole PressedPlay flow, including the remote-download
        // check.
        vc.SetupTourCallback(
            () =>
            {
                PressedPlay(tour, cell);
            });

        // Exactly zero copies switches the popup to its out-of-copies message.
        if (_inventoryCache.Deck.Items[ItemType.STRING].CopiesOwned == 0)
        {
            vc.SetOutOfMessage();
        }

        PresentViewController(vc);
    }

    bool CanAffordTourMatch(TourInfoHolder tour)
    {
        return _playerCache.Coins >= tour.EntryFee;
    }

    public virtual async void PressedBack()
    {
        Logger.Log("TourSelectionViewController::PressedBack");
        // A new main hub controller is created on each press rather than reused.
        MainHubViewController mainHubVc = _viewControllerFactory.CreateMainHubViewController();
        _wireframe.PresentViewController(mainHubVc);
    }

    void WatchVideo()
    {
        // On success the prize is shown and reported to analytics as coins gained from ads. On
        // failure the returned message is shown under the error title.
        _ads.GetFreeCoins(
            (int prize) => {
                ShowGenericPopup(BRIBEVEL.Modules.LocalizationManager.Instance.GetLocalizedString("popup_coins_title"), BRIBEVEL.Modules.LocalizationManager.Instance.GetLocalizedString("popup_coins_description", prize));
                _analytics.CoinsVariation(prize, "Ads");
                _analytics.ClickedGetFreeCoins(_playerCache.HighestUnlockedTour(_tourConfig).TourId, _playerCache.Trophies, _playerCache.Gems, _playerCache.Coins);
            },
            (string msg) => { ShowGenericPopup(BRIBEVEL.Modules.LocalizationManager.Instance.GetLocalizedString("popup_iap_response_error_title"), msg); });
    }

    void ShowGenericPopup(string title, string msg)
    {
        IGenericPopupViewController popupVc = _viewControllerFactory.CreateGenericPopupViewController();
        popupVc.Setup(title, msg);

        // The button's two callbacks both dismiss and destroy the popup, so the popup closes the
        // same way through either.
        popupVc.SetupSingleButton(BRIBEVEL.Modules.LocalizationManager.Instance.GetLocalizedString("popup_button_ok"),
            delegate
            {
                popupVc.DismissViewController();
                popupVc.Destroy();
            },
            delegate
            {
                popupVc.DismissViewController();
                popupVc.Destroy();
            }
        );
        PresentViewController(popupVc);
    }

	/// <summary>
	/// Starts as a NullWalletViewController and is replaced by SetWalletViewController.
	/// </summary>
	private IWalletViewController _walletVc;

	private ITennisAnalytics _analytics;

	private MetagameTourConfig _tourConfig;
	private IMetagamePlayerCacheReadonly _playerCache;
	private IMetagamePlayerShopCacheReadonly _playerShopCache;

	private SceneWireframe _wireframe;
	private ViewControllerFactory _viewControllerFactory;

    private TennisAds _ads;
	private IPlayerInventoryCacheReadonly _inventoryCache;
    private ItemConfigCollection _itemConfigs;
    private TourAssetsCollection _tourAssetsCollection;

    private PracticeFactory _practiceFactory;
    private AsyncLoader _asyncLoader;

    private CoroutineWrapper _coroutineWrapper;
    private IAssetBundleLibrary _assetBundleLibrary;
}
