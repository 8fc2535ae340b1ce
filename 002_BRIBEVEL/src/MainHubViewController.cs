/*
 * Runs the main hub screen on top of the tab bar base. It hosts the hub tabs, shows the popups
 * that the shared present-request pool asks for (rating, league change, double-loss offer, league
 * rank-up and pending chest), and keeps the wallet view in step with the player cache. Present
 * registers the cache observer and the pool callbacks, opens the main menu tab, queues a league
 * change if the league has expired and lets the pool present; Dismiss undoes those registrations.
 * A deferred Game Center account check may rename a guest player or offer to recover another
 * account and restart the game.
 */
using System;
using System.Collections.Generic;
using Cinemachine;
using BRIBEVEL.Modules;
using UI;
using UnityEngine.Events;

public class MainHubViewController : TabBarViewController<MainHubView>
{
    private Rating _rating;
    private MetagameLeaguesClient _leaguesClient;
    private MetagameBagsClient _bagsClient;
    protected IMetagamePlayerCacheReadonly _playerCache;
    private IMetagamePlayerLeagueCacheReadonly _leagueCache;
    private IMetagameOneTimeOfferCacheReadonly _oneTimeOfferCache;
    private IWalletViewController _walletVc;
    private ViewControllerFactory _viewControllerFactory;
    private MainHubPresentRequestPool _mainHubPresentRequestPool;
    private App.IAppDelegate _appDelegate;
    private MetagameClientFactory _clientFactory;
    private CoroutineWrapper _coroutineWrapper;
    private SceneWireframe _sceneWireframe;

    /// <summary>
    /// Position of the main menu tab in the tab list; it stays 0 unless AddMainMenuTab is called,
    /// and Present opens it with ShowInitial.
    /// </summary>
    private int _mainMenuIndex;

    public MainHubViewController(
        IMetagamePlayerCacheReadonly playerCache,
        IMetagamePlayerLeagueCacheReadonly leagueCache,
        IMetagameOneTimeOfferCacheReadonly offerCache,
        MetagameLeaguesClient leaguesClient,
        MetagameBagsClient bagsClient,
        ViewControllerFactory viewControllerFactory,
        Rating rating,
        MainHubView viewPrefab,
        MainHubPresentRequestPool mainHubPresentRequestPool,
        App.IAppDelegate appDelegate,
        MetagameClientFactory clientFactory,
        CoroutineWrapper coroutineWrapper,
        SceneWireframe sceneWireframe) : base(viewPrefab)
    {
        _leaguesClient = leaguesClient;
        _bagsClient = bagsClient;
        _playerCache = playerCache;
        _leagueCache = leagueCache;
        _oneTimeOfferCache = offerCache;
        // Placeholder wallet, so PlayerCacheChanged can run before SetWalletViewController
        // supplies the real one.
        _walletVc = new NullWalletViewController();
        _rating = rating;
        _viewControllerFactory = viewControllerFactory;
        _mainHubPresentRequestPool = mainHubPresentRequestPool;
        _mainHubPresentRequestPool.Setup(_bagsClient);
        // Callbacks are registered here and again in Present, because Dismiss clears them from the
        // pool.
        _mainHubPresentRequestPool.SetCallbacks(PresentRating, PresentChangeLeague, PresentDoubleLossOffer,
            PresentLeagueRankUp, PresentOpenPendingChest);
        _appDelegate = appDelegate;
        _clientFactory = clientFactory;
        _coroutineWrapper = coroutineWrapper;
        _sceneWireframe = sceneWireframe;

        SetupCanvasScaler();
    }

    public override void Present()
    {
        ScheduleEvaluateAccountConflicts();
        _playerCache.AddCacheObserverCallback(PlayerCacheChanged);
        _mainHubPresentRequestPool.SetCallbacks(PresentRating, PresentChangeLeague, PresentDoubleLossOffer,
            PresentLeagueRankUp, PresentOpenPendingChest);
        // Opens the main menu tab first, then checks league expiry and lets the pool present
        // whatever has been requested.
        ShowInitial(_mainMenuIndex);
        if (_leagueCache.LeagueExpired())
        {
            _mainHubPresentRequestPool.RequestPresentChangeLeague();
        }

        _mainHubPresentRequestPool.PresentRequest();
        _sceneWireframe.SetNotificationClickBehaviour(new PresentFriendsLeagueNotificationClickBehaviour(this, _viewControllerFactory));
        _sceneWireframe.NotifyPendingFriendBattlesRequests();
    }

    public override void Dismiss()
    {
        _playerCache.RemoveObserverCallback(PlayerCacheChanged);
        // Dismisses every tab, not only the selected one.
        foreach (var vc in GetViewControllers())
        {
            ((UI.ViewController)(object)vc).DismissImplementation();
        }

        _mainHubPresentRequestPool.ClearCallbacks();
        _sceneWireframe.SetNotificationClickBehaviour(new NullNotificationClickBehaviour());
    }
    
    public override void Destroy()
    {
        foreach (var vc in GetViewControllers())
        {
            // Tabs are destroyed before base.Destroy runs.
            vc.ViewController().Destroy();
        }

        base.Destroy();
    }

    public void SetWalletViewController(IWalletViewController walletVc)
    {
        _walletVc = walletVc;
        // Pushes the current coins, gems and trophies at once instead of waiting for the next
        // cache change.
        PlayerCacheChanged(_playerCache);
    }

    public void AddMainMenuTab(MainMenuViewController tabVc, Action showTabAction)
    {
        // The index is the list count before the tab is added, so it equals the tab's position;
        // with two tabs already added, the main menu gets index 2.
        _mainMenuIndex = GetViewControllers().Count;
        // Besides the tab's own action, showing the main menu rechecks league expiry and lets the
        // pool present, as Present does.
        Action showMenu = delegate()
        {
            showTabAction();
            if (_leagueCache.LeagueExpired())
            {
                _mainHubPresentRequestPool.RequestPresentChangeLeague();
            }

            _mainHubPresentRequestPool.PresentRequest();
        };
        AddTab(_mainMenuIndex, tabVc, showMenu);
    }

    public void AddTab(IMainMenuTabBarItemViewController tabVc, Action showTabAction)
    {
        var index = GetViewControllers().Count;
        AddTab(index, tabVc, showTabAction);     
    }

    private void AddTab(int index, IMainMenuTabBarItemViewController tabVc, Action showTabAction)
    {
        AddViewController(tabVc);
        // The click closure captures this index: it runs the tab's action, then Show switches
        // tabs, which does nothing if that tab is already selected.
        _view.AddTab(tabVc.GetIcon(), tabVc.GetName(), delegate()
        {
            showTabAction();
            Show(index);
        });
        // Hands the tab the item view that the hub just created for it at the same index.
        tabVc.SetupTabItemView(_view.GetItemViewAtIndex(index));
    }

    public void SetupShopExpiration(DateTime shopExpirationDate, Action updateShopCallback)
    {
        _view.SetupShopExpiration(shopExpirationDate, updateShopCallback);
    }
    
    private void PresentRating()
    {
        var popupVc = _rating.CreateAndSetupRatingViewController();
        PresentViewController(popupVc);
    }

    private void PresentDoubleLossOffer(string tourId)
    {
        if (_oneTimeOfferCache.HasValidOffer())
        {
            var doubleLossPopupVc = _viewControllerFactory.CreateDoubleLossOfferViewController(tourId);
            PresentViewController(doubleLossPopupVc);
        }
    }
    private void PresentChangeLeague()
    {
        Logger.Log("Request ChangeLangue for expired League");
        var currentLeague = _leagueCache.Type;
        // The old league name is resolved before ChangeLeague is sent, and the last-week ranking
        // popup shows it.
        var oldLeagueName = LocalizationManager.Instance.GetLocalizedString(_leagueCache.NameKey);
        var modalVc = _viewControllerFactory.CreateLeagueModalViewController();
        Logger.Log("Request ChangeLangue for expired League created");
        // The modal is shown at once and filled in from the ChangeLeague reply.
        PresentViewController(modalVc);
        _leaguesClient.ChangeLeague(delegate(IList<MetagameMatchBag> pendingChests, LeagueRanking lastLeagueRanking, PlayerLeagueInfo newLeagueInfo)
            {
                // A last-week ranking popup is queued only when the ranking has entries; closing
                // it advances the modal.
                if (lastLeagueRanking.Entries.Count > 0)
                {
                    var lastWeekVc = _viewControllerFactory.CreateLeagueLastWeekRankingPopupViewController();
                    modalVc.EnqueueViewController(lastWeekVc);
                    lastWeekVc.Setup(oldLeagueName, lastLeagueRanking.Entries, lastLeagueRanking.Promotion, lastLeagueRanking.Demotion);
                    lastWeekVc.SetupCallback(delegate()
                        {
                            modalVc.DisplayNext();
                        });
                }

                if (pendingChests.Count > 0)
                {
                    var bagOpenVc = _viewControllerFactory.CreateBagOpenViewController();
                    modalVc.EnqueueViewController(bagOpenVc);
                    // Only the pending chest at index 0 is collected here, whatever the count. The
                    // first callback sets the bag's look, the second shows the prize and advances
                    // the modal, and the error path removes the bag popup from the queue.
                    _bagsClient.CollectPendingChest(0, delegate(MetagameMatchBag bag)
                        {
                            bagOpenVc.SetupBag(bag.Type);
                        },
                        delegate(MetagameBagPrize bagPrize)
                        {
                            bagOpenVc.ShowPrize(bagPrize, delegate()
                            {
                                modalVc.DisplayNext();
                            });
                        },
                        delegate
                        {
                            modalVc.DequeueViewController(bagOpenVc);
                           
                        });
                    
                }
              
                // Shows the first queued popup; this also runs when nothing was queued.
                modalVc.DisplayNext();
            },
            delegate
            {
                // If the league change fails, the modal is dismissed.
                DismissViewController(modalVc);
            });
    }

    private void PresentLeagueRankUp(LeagueRanking ranking, int oldPos, int newPos)
    {
        var vc = _viewControllerFactory.CreateLeagueRankingUpViewController();
        // Setup takes the new position before the old one; the close callback dismisses and
        // destroys the popup.
        vc.Setup(ranking, newPos, oldPos, delegate()
        {
            vc.DismissViewController();
            vc.Destroy();
        });
        PresentViewController(vc);
    }

    private void PresentOpenPendingChest(int index, string bagType)
    {
        UnityEngine.Debug.Log("Opening Pending chest: " + bagType);
        var bagOpenVc = _viewControllerFactory.CreateBagOpenViewController();
        // The bag popup is presented only once the collect call reports the bag, and it uses the
        // bagType argument rather than the reported bag; both the prize close and the error path
        // dismiss and destroy it.
        _bagsClient.CollectPendingChest(index, delegate(MetagameMatchBag bag)
            {
                bagOpenVc.SetupBag(bagType);
                PresentViewController(bagOpenVc);
            },
            delegate(MetagameBagPrize bagPrize)
            {
                bagOpenVc.ShowPrize(bagPrize, delegate()
                {
                    bagOpenVc.DismissViewController();
                    bagOpenVc.Destroy();
                });
            },
            delegate (string errorCode, SimpleJson.JsonObject data)
            {
                bagOpenVc.DismissViewController();
                bagOpenVc.Destroy();
            });
    }

    protected void PlayerCacheChanged(IMetagamePlayerCacheReadonly playerCache)
    {
        _playerCache = playerCache;
        _walletVc.Setup(_playerCache.Coins, _playerCache.Gems, _playerCache.Trophies);
    }

    private void SetupCanvasScaler()
    {
        var scaler = _view.GetComponent<UnityEngine.UI.CanvasScaler>();

        // Matches height when the screen is wider than the reference aspect, and width otherwise.
        // With a 1080x1920 reference (0.5625), a 1536x2048 screen (0.75) gives 1 (height), and a
        // 1170x2532 screen (about 0.462) gives 0 (width).
        var screenRatio = (float)UnityEngine.Screen.width / (float)UnityEngine.Screen.height;
        var refRatio = scaler.referenceResolution.x / scaler.referenceResolution.y;

        if (screenRatio > refRatio)
        {
            scaler.matchWidthOrHeight = 1f;
        }
        else
        {
            scaler.matchWidthOrHeight = 0f;
        }
    }

    private void CheckOverridePlayerName(MetagameClientFactory clientFactory, string nameOnProvider, string nameOnCache)
    {
        string sanitizedName = StringFormatter.SanitizeDeviceName(nameOnProvider);
        // Renames only when the sanitized provider name is non-empty and the cached name contains
        // guest (case-sensitive); the new name is cut to at most 16 characters, so a 20-character
        // name keeps its first 16.
        if (sanitizedName.Length > 0 &&
            nameOnCache.Contains("guest"))
        {
            clientFactory.CreateMetagamePlayerClient()
                .ChangePlayerName(
                    sanitizedName.Substring(0, UnityEngine.Mathf.Min(sanitizedName.Length, 16)),
                    delegate()
                    {
                        
                    });
        }
    }

    private void EvaluateAccountConflicts(
        MetagameClientFactory clientFactory,
        BasicViewControllerFactory viewControllerFactory,
        IMetagamePlayerCacheReadonly playerCache)
    {
        bool evaluateGamecenter = new GamecenterSync().ShouldShowGamecenterSync();

        MetagameSyncClient syncClient = clientFactory.CreateMetagameSyncClient();
        IMetagameSyncProvider gamecenterProvider = syncClient.Get(MetagameSyncClient.MetagameSyncProviderType.MetagameSyncProviderGameCenter);

        // The whole check runs only when GamecenterSync allows it and the Game Center provider is
        // enabled and logged in.
        if (evaluateGamecenter && gamecenterProvider.IsEnabled() && gamecenterProvider.IsLogged())
        {
            // Cancel only closes the popup; Yes recovers the Game Center account with the found id
            // and token, closes the popup and restarts the game. The showing is recorded through
            // GamecenterSyncShown, and the popup is attached rather than presented.
            Action<PlayerRecoveryInfo> recoverPopupCallback = delegate(PlayerRecoveryInfo recoverInfo)
            {
                IGenericPopupViewController popupVc = viewControllerFactory.CreateGenericPopupViewController();
                popupVc.Setup(LocalizationManager.Instance.GetLocalizedString("popup_gamecenter_alert_title"), LocalizationManager.Instance.GetLocalizedString("popup_gamecenter_alert_message", recoverInfo.Name, recoverInfo.Trophies));
                popupVc.SetupTwoButtons(LocalizationManager.Instance.GetLocalizedString("popup_button_cancel"), delegate
                {
                    popupVc.DismissViewController();
                    popupVc.Destroy();
                }, LocalizationManager.Instance.GetLocalizedString("popup_button_yes"), delegate
                {
                    syncClient.RecoverAccount(MetagameSyncClient.MetagameSyncProviderType.MetagameSyncProviderGameCenter, recoverInfo.PublicId, recoverInfo.AccessToken);
                    popupVc.DismissViewController();
                    popupVc.Destroy();
                    _appDelegate.RestartGame();
                });

                new GamecenterSync().GamecenterSyncShown();
                AttachViewController(popupVc);
            };
            // Non synced account
            if (string.IsNullOrEmpty(playerCache.GameCenterId))
            {
                // Both name callbacks apply the same guest rename with the provider's name.
                syncClient.SyncAccount(MetagameSyncClient.MetagameSyncProviderType.MetagameSyncProviderGameCenter, recoverPopupCallback, delegate(string name)
                {
                    CheckOverridePlayerName(clientFactory, name, playerCache.Name);
                }, delegate(string name)
                {
                    CheckOverridePlayerName(clientFactory, name, playerCache.Name);
                });
            }
            // Old account and currently different
            else if (gamecenterProvider.GetLoggedId() != playerCache.GameCenterId)
            {
                syncClient.GetAccount(MetagameSyncClient.MetagameSyncProviderType.MetagameSyncProviderGameCenter, delegate(PlayerRecoveryInfo recoverInfo)
                {
                    // Prompts only when the found account has a public id that differs from the
                    // current player's.
                    if (!string.IsNullOrEmpty(recoverInfo.PublicId) && recoverInfo.PublicId != playerCache.GetPlayer().PublicId)
                    {
                        recoverPopupCallback(recoverInfo);
                    }
                }, null, true);
            }
            // Old sync account and already logged in
            else
            {
                string name = gamecenterProvider.GetUserName();
                CheckOverridePlayerName(clientFactory, name, playerCache.Name);
            }
        }
    }

    private void CallEvaluateAccountConflicts()
    {
        // Reads the fields when it runs, so the deferred check sees the player cache as it is at
        // that time.
        EvaluateAccountConflicts(_clientFactory, _appDelegate.GetBasicVcFactory(), _playerCache);
    }

    protected void ScheduleEvaluateAccountConflicts()
    {
        // Runs the check later through the coroutine wrapper (2f argument) instead of inside
        // Present.
        _coroutineWrapper.DispatchAsync(CallEvaluateAccountConflicts, 2f);
    }
}
