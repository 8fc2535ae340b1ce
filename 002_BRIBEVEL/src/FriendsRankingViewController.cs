/*
 * Drives a friends ranking tab: on Present it checks the sync providers and either shows connect
 * buttons for friend providers that are not logged in, or loads the friend list and shows the
 * ranking. Battle invitations go both ways. PlayWith sends a request and InviteReceived shows an
 * incoming one, and each gets a state cell registered in _friendBattleStateObservers so that
 * cancels, accepts and button toggles reach every open cell. _waitingFor holds the friend whose
 * match is pending while tabs are disabled, and ReleaseUI clears both. When match info arrives,
 * the tour scene loads additively, the gameplay client connects and the match view is presented,
 * with a return to the main hub when the match ends or fails.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UI;
using BRIBEVEL.Modules;
using SimpleJson;
using CustomExtensions;

/// <summary>
/// Registers itself as the battle request observer only while a friend provider is logged in;
/// Dismiss hands that role back to the wireframe's push notification observee.
/// </summary>
public class FriendsRankingViewController : TabBarItemViewController<FriendsRankingView>, ILeagueMenuTabBarItemViewController, IBattleRequestObserver
{
    private ViewControllerFactory _viewControllerFactory;
    private ProviderAssetsFactory _providerAssetsFactory;
    private MatchFactory _matchFactory;
    private MetagamePictureClient _pictureClient;
    private MetagameFriendsClient _friendsClient;
    private MetagameBattleRequestsClient _battleRequestsClient;
    private IList<IMetagameSyncProvider> _syncProviders;
    private SceneWireframe _wireframe;
    private IMetagamePlayerCacheReadonly _playerCache;
    private IPlayerInventoryCacheReadonly _inventoryCache;
    private TourAssetsCollection _tourAssetsCollection;
    private ItemConfigCollection _itemConfigs;
    private IRuntimeConfigurator _runtimeConfiguration;
    private CoroutineWrapper _coroutineWrapper;
    private AsyncLoader _asyncLoader;

    /// <summary>
    /// Friend whose match is pending after sending or accepting a request, or null when idle;
    /// cancel handlers compare it by reference so only the current request releases the UI.
    /// </summary>
    private BattleTeamMemberInfo _waitingFor;
    /// <summary>
    /// Rebuilt on each Present and reused by ConnectClicked to redraw the connect buttons after a
    /// failed or abandoned login.
    /// </summary>
    private List<IMetagameSyncProvider> _disconnectedFriendsProviders;
    /// <summary>
    /// Open match state cells; every broadcast helper below iterates this list, so a cell reacts
    /// only while registered.
    /// </summary>
    private List<FriendRankingStateObserver> _friendBattleStateObservers;

    /// <summary>
    /// Created on the first Present and destroyed on Dismiss, so it exists only while the tab is
    /// shown.
    /// </summary>
    private FriendsRankingDialogViewController _friendsRankingDialog;

    public FriendsRankingViewController(
        FriendsRankingView viewPrefab,
        ViewControllerFactory viewControllerFactory,
        ProviderAssetsFactory providerAssetsFactory,
        MatchFactory matchFactory,
        MetagamePictureClient pictureClient,
        MetagameFriendsClient friendsClient,
        MetagameBattleRequestsClient battleRequestsClient,
        IList<IMetagameSyncProvider> syncProviders,
        MetagamePlayerCache playerCache,
        PlayerInventoryCache inventoryCache,
        ItemConfigCollection itemConfigs,
        TourAssetsCollection tourAssetsCollection,
        IRuntimeConfigurator runtimeConfiguration,
        CoroutineWrapper coroutineWrapper,
        AsyncLoader asyncLoader,
        SceneWireframe wireframe) : base(viewPrefab)
    {
        _viewControllerFactory = viewControllerFactory;
        _providerAssetsFactory = providerAssetsFactory;
        _matchFactory = matchFactory;
        _friendsClient = friendsClient;
        _pictureClient = pictureClient;
        _battleRequestsClient = battleRequestsClient;
        _playerCache = playerCache;
        _inventoryCache = inventoryCache;
        _itemConfigs = itemConfigs;
        _tourAssetsCollection = tourAssetsCollection;
        _runtimeConfiguration = runtimeConfiguration;
        _coroutineWrapper = coroutineWrapper;
        _asyncLoader = asyncLoader;
        _syncProviders = syncProviders;
        _wireframe = wireframe;

        // Starts empty so broadcasts before any cell exists do nothing.
        _friendBattleStateObservers = new List<FriendRankingStateObserver>();

        cwb.SetupBackgroundClickedCallback(BackgroundClicked);
        cwb.SetupPictureCallback(PictureCallback);
    }

    public override void Present()
    {
        // A second Present without a Dismiss in between reuses the existing dialog instead of
        // stacking another.
        if (_friendsRankingDialog == null)
        {
            _friendsRankingDialog = _viewControllerFactory.CreateFriendsRankingDialogViewController();
            PresentViewController(_friendsRankingDialog);
        }

        _disconnectedFriendsProviders = new List<IMetagameSyncProvider>();
        foreach(IMetagameSyncProvider provider in _syncProviders)
        {
            if(provider.IsFriendProvider())
            {
                // The first logged-in friend provider decides: the method returns at once, so
                // later providers are not checked and the disconnected setup is skipped. With [A
                // friend not logged, B friend logged], A is added to the list, then B triggers the
                // connected setup.
                if(provider.IsLogged())
                {
                    _battleRequestsClient.RegisterUniqueObserver(this);
                    SetupConnected();
                    return;
                }

                _disconnectedFriendsProviders.Add(provider);
            }
        }

        // Reached only when no friend provider is logged in; if none is a friend provider the list
        // is empty and the view shows no connect buttons.
        SetupDisconnected(_disconnectedFriendsProviders);
    }

    public override void Dismiss()
    {
        // Replacing the list forgets the open cells without dismissing them, so later broadcasts
        // reach none of them.
        _friendBattleStateObservers = new List<FriendRankingStateObserver>();
        // Battle request events go back to the push notification observee while this tab is not
        // shown.
        _battleRequestsClient.RegisterUniqueObserver(_wireframe.GetPushNotificationObservee());

        if (_friendsRankingDialog != null)
        {
            DismissViewController(_friendsRankingDialog);
            _friendsRankingDialog.Destroy();
            _friendsRankingDialog = null;
        }
    }

    public string GetName()
    {
        return cwb.GetName();
    }

    public Sprite GetIcon()
    {
        return cwb.GetIcon();
    }

    public void SetupTabItemView(LeagueMenuTabBarItemView tabBarItemView)
    {
    }

    /// <summary>
    /// For a null or empty URL the callback is never invoked, and on a load error only a log entry
    /// is written, so the picture keeps its previous content.
    /// </summary>
    private void PictureCallback(string url, Action<Texture2D> callback)
    {
        if(string.IsNullOrEmpty(url))
        {
            return;
        }

        _pictureClient.GetPicture(url, callback, error => {
            Logger.LogError("Failed to update friends ranking with profile picture " + url + " - " + error);
        });
    }

    public void ReceivedRequest(BattleRequestInfo info)
    {
        InviteReceived(info);
    }
    
    /// <summary>
    /// Every open cell receives the cancelled match id, and buttons stay disabled while the
    /// broadcast runs.
    /// </summary>
    public void ReceivedCancel(BattleRequestInfo info)
    {
        DisableButtons();
        _friendBattleStateObservers.ForEach(o => o.CancelReceived(info.MatchId));
        EnableButtons();
    }

    /// <summary>
    /// Order: disable buttons, load the tour scene additively, account for the equipped STRING
    /// item, then connect the gameplay client after a delay and present the match.
    /// </summary>
    public void ReceivedMatchInfo(MatchmakingData matchmakingData, IGameplayClient client)
    {
        DisableButtons();

        _wireframe.PresentLoadingView("scene_loading");
        var sceneLoader = new SceneLoader(_tourAssetsCollection.GetSceneNameById(matchmakingData.TourId));
        sceneLoader.Load(scene =>
        {
            _wireframe.PresentLoadingView("loading");
            // If the equipped STRING item is a consumable, one copy is spent and the match count
            // invalidated; otherwise the match count grows by one.
            if (_itemConfigs
                .GetItemConfig(_inventoryCache.Deck.Items[ItemType.STRING].ItemId)
                .MetagameInfo.Category.Is(ItemCategory.CONSUMABLEITEM))
            {
                MatchCounter.GetInstance().InvalidateCount();
                _inventoryCache.Deck.Items[ItemType.STRING].SpendCopies(1);
            }
            else
            {
                MatchCounter.GetInstance().AddMatchCount();
            }

            // Connecting is deferred by two seconds through the coroutine wrapper, so the scene
            // activation and loading dismissal after this call run first.
            _coroutineWrapper.DispatchAsync(() =>
            {
                ConnectGameplayClient(matchmakingData, client, matchData => {
                    // The last callback runs when the match ends: it presents the main hub, then
                    // unloads the tour scene and dismisses the unload loading view.
                    var vc = _matchFactory.CreateFriendsBattleClientMatch(_playerCache.PublicId, matchData, client, _wireframe, () => {
                        Logger.Log("FriendsRankingViewController::ReceivedMatchInfo -> PresentMainMenu");
                        _wireframe.PresentLoadingView("main_menu");
                        var vcMainHub = _viewControllerFactory.CreateTutorialMainHubViewController();
                        _wireframe.PresentViewController(vcMainHub);
                        _wireframe.PresentLoadingView("unload_scene");
                        sceneLoader.Unload(() =>
                        {
                            _wireframe.DismissLoading("unload_scene");
                        });
                    });
                    vc.View().gameObject.SetActive(true);
                    _wireframe.PresentViewController(vc);
                    // Ready is sent only after the match view is active and presented.
                    client.SendReadyForMatch();
                },
                (errorCode, errorMessage) => {
                    // On a connect failure the tour scene is unloaded before the message and main
                    // hub appear. Buttons are re-enabled immediately, without waiting for the
                    // unload.
                    sceneLoader.Unload(() =>
                    {
                        _wireframe.ShowMessage(errorMessage);
                        _wireframe.PresentLoadingView("main_menu");
                        var vcMainHub = _viewControllerFactory.CreateTutorialMainHubViewController();
                        _wireframe.PresentViewController(vcMainHub);
                        _wireframe.PresentLoadingView("unload_scene");
                        _wireframe.DismissLoading("unload_scene");
                    });
                    EnableButtons();
                });
            }, 2f);

            _wireframe.SetActiveScene(scene);
            _wireframe.DismissLoading("scene_loading");
        }, LoadSceneMode.Additive);
    }

    /// <summary>
    /// Connects with the player's access token and the cheats applier result. On the prepare match
    /// message it builds MatchData from the matchmaking data, game ids and seed, and on error it
    /// passes the code as a string with the message.
    /// </summary>
    private void ConnectGameplayClient(MatchmakingData matchmakingData, IGameplayClient client, Action<MatchData> success, Action<string, string> failure)
    {
        string accessToken = _playerCache.GetPlayer().AccessToken;
        client.Connect(accessToken, new GameplayCheatsApplier(_runtimeConfiguration).ApplyCheats(accessToken, matchmakingData.MatchId, client), (PrepareMatchMessage message) => {
            MatchData matchData = MatchDataFactory.CreateMatchData(matchmakingData, message.GameIds, message.Seed);

            success(matchData);
        },
        error => {
            failure(error.Code.ToString(), error.Message);
        });
    }

    /// <summary>
    /// The parameter shadows the field of the same name; callers pass that field. Each provider's
    /// label key is its lowercased name plus "_button_string", so "Example" looks up
    /// "example_button_string".
    /// </summary>
    private void SetupDisconnected(IList<IMetagameSyncProvider> _disconnectedFriendsProviders)
    {
        cwb.ClearProviders();

        foreach (var provider in _disconnectedFriendsProviders)
        {
            string key = provider.GetProviderName().ToLower() + "_button_string";
            key = LocalizationManager.Instance.GetLocalizedString(key);

            Sprite icon = _providerAssetsFactory.GetProviderSprite(provider.GetProviderName());

            // Each button captures its own loop provider, so clicking it logs in that provider
            // only.
            cwb.AddProvider(key, icon, () =>
            {
                ConnectClicked(provider);
            });
        }

        cwb.DisplayDisconnected();
    }

    /// <summary>
    /// State cells are cleared first, then every pending request from the client is shown as an
    /// invite cell before the ranking loads.
    /// </summary>
    private void SetupConnected()
    {
        cwb.DisplayLoading();
        cwb.ClearRequestsStates();

        foreach (var invitation in _battleRequestsClient.GetRequests())
        {
            InviteReceived(invitation);
        }

        SetupFriendsRanking();
    }

    /// <summary>
    /// Callbacks are set together with the entries, and the connected display is shown last.
    /// </summary>
    private void SetupView(List<RankingEntry> entries)
    {
        cwb.SetupRanking(entries);
        cwb.SetupInviteCallback(InviteCliked);
        cwb.SetupCellClickedCallback(CellClicked);
        cwb.DisplayConnected();
    }

    /// <summary>
    /// Every logged-in friend provider is queried, so with two such providers the ranking is
    /// fetched and SetupView runs twice. On a ranking error a popup shows the code and the view
    /// keeps its loading display.
    /// </summary>
    private void SetupFriendsRanking()
    {
        foreach (IMetagameSyncProvider provider in _syncProviders)
        {
            if (provider.IsFriendProvider() && provider.IsLogged())
            {
                provider.GetSocialPlatform().localUser.LoadFriends(success => {
                    UnityEngine.SocialPlatforms.IUserProfile[] friends = provider.GetSocialPlatform().localUser.friends;

                    _friendsClient.GetFriendsRanking(friends, entries => {
                        SetupView(entries);
                    }, (code, _) => {
                        var popup = _viewControllerFactory.CreateGenericPopupViewController();
                        popup.Setup("Error", string.Format("An error occurred while obtaining friends list [{0}]", code));
                        popup.SetupSingleButton("OK", () => { TabBarViewController.ViewController().DismissViewController(popup); });
                        TabBarViewController.ViewController().PresentViewController(popup);
                    });
                });
            }
        }
    }

    /// <summary>
    /// Login gets three callbacks: success builds the connected view, failure shows an error popup
    /// and redraws the connect buttons, and the third redraws the buttons only.
    /// </summary>
    private void ConnectClicked(IMetagameSyncProvider provider)
    {
        cwb.DisplayLoading();

        provider.Login(() => {
            SetupConnected();
        }, () => {

            var popup = _viewControllerFactory.CreateGenericPopupViewController();
            popup.Setup("Error", "An error occurred while connecting to provider");
            popup.SetupSingleButton(
                "OK",
                () =>
                {
                    TabBarViewController.ViewController().DismissViewController(popup);
                }
            );
            TabBarViewController.ViewController().PresentViewController(popup);
            SetupDisconnected(_disconnectedFriendsProviders);

        }, () => {
            SetupDisconnected(_disconnectedFriendsProviders);
        });
    }

    private void BackgroundClicked()
    {
        _friendsRankingDialog.Hide();
    }

    /// <summary>
    /// Hides the dialog, then opens the native share sheet with a fixed title and text followed by
    /// the share URL.
    /// </summary>
    private void InviteCliked()
    {
        _friendsRankingDialog.Hide();

        new NativeShare()
            .SetTitle("Play tennis with me!")
            .SetText(string.Format("{0}\n{1}", "Play tennis with me:", Defines.socialShareURL))
            .Share();
    }

    /// <summary>
    /// Tapping the player's own row only hides the dialog. For a friend, the dialog gets play and
    /// profile actions plus whether no match is pending, and it is hidden when CellCliked returns
    /// false.
    /// </summary>
    private void CellClicked(RankingEntry entry, Transform cell)
    {
        if (entry.IsPlayer)
        {
            _friendsRankingDialog.Hide();
            return;
        }

        _friendsRankingDialog.Setup(entry.Name, _waitingFor == null, 
        () => { PlayWith(new BattleTeamMemberInfo(entry)); },
        () => { ViewProfile(new BattleTeamMemberInfo(entry)); });

        if(!_friendsRankingDialog.CellCliked(cell))
        {
            _friendsRankingDialog.Hide();
        }
    }

    private void ViewProfile(BattleTeamMemberInfo entry)
    {
        Logger.LogError("View Profile: " + entry.Name);
    }

    /// <summary>
    /// Tabs are disabled and _waitingFor set before the request, and a failed request calls
    /// ReleaseUI to undo both. On success a waiting cell keyed by the server's friendMatchId is
    /// registered: its first callback cancels on the server, and its second only closes the cell
    /// locally.
    /// </summary>
    private void PlayWith(BattleTeamMemberInfo entry)
    {
        DisableTabs();
        _waitingFor = entry;

        _battleRequestsClient.WaitForMatch();

        _battleRequestsClient.SendRequestMatch(entry.PublicId, "Tour1", (JsonObject data) => {
            FriendsMatchStateCellViewController vc = _viewControllerFactory.CreateFriendsMatchStateCellViewController();
            RegisterFriendBattleStateObserver(vc);
            vc.SetMatchId(data.Get<string>("friendMatchId"));
            vc.SetupWaitingCell(entry,
            () => {
                DisableButtons();
                _battleRequestsClient.SendCancelRequest(data.Get<string>("friendMatchId"), (JsonObject cancelData) => {
                    RemoveFriendBattleStateObserver(vc);
                    vc.Dismiss();
                    vc.Destroy();

                    // Another request may have replaced _waitingFor in the meantime; only a
                    // still-current entry notifies the cells and releases the tabs.
                    if(_waitingFor == entry)
                    {
                        InformCancelToObservers(entry);
                        ReleaseUI();
                    }

                    EnableButtons();
                }, EnableButtons);
            },
            () => {
                RemoveFriendBattleStateObserver(vc);
                vc.Dismiss();
                vc.Destroy();

                if (_waitingFor == entry)
                {
                    InformCancelToObservers(entry);
                    ReleaseUI();
                }
            });

            InformInviteToObservers(entry);
            cwb.AddStateCell(vc.View());
        },
        ReleaseUI);
    }

    /// <summary>
    /// The friend is the team that is not the player: if TeamA is the player, TeamB is used.
    /// Accepting marks the friend as awaited and disables tabs. Declining on the server or closing
    /// locally removes the cell the same way a cancelled sent request does.
    /// </summary>
    private void InviteReceived(BattleRequestInfo info)
    {
        BattleTeamMemberInfo entry = info.TeamA.IsPlayer ? info.TeamB : info.TeamA;
        FriendsMatchStateCellViewController vc = _viewControllerFactory.CreateFriendsMatchStateCellViewController();
        RegisterFriendBattleStateObserver(vc);
        vc.SetMatchId(info.MatchId);
        vc.SetupInvitedCell(entry,
        () => {
            DisableButtons();
            _battleRequestsClient.SendAcceptRequest(info.MatchId, (JsonObject data) => {
                _waitingFor = entry;
                _battleRequestsClient.WaitForMatch();
                DisableTabs();
                InformAcceptTosObservers(entry);
                EnableButtons();
            }, EnableButtons);
        },
        () => {
            DisableButtons();
            _battleRequestsClient.SendCancelRequest(info.MatchId, (JsonObject data) => {
                RemoveFriendBattleStateObserver(vc);
                vc.Dismiss();
                vc.Destroy();

                if (_waitingFor == entry)
                {
                    InformCancelToObservers(entry);
                    ReleaseUI();
                }

                EnableButtons();
            }, EnableButtons);
        },
        () => {
            RemoveFriendBattleStateObserver(vc);
            vc.Dismiss();
            vc.Destroy();

            if (_waitingFor == entry)
            {
                InformCancelToObservers(entry);
                ReleaseUI();
            }
        });

        cwb.AddStateCell(vc.View());
    }

    private void InformCancelToObservers(BattleTeamMemberInfo entry)
    {
        _friendBattleStateObservers.ForEach(o => o.CancelSend(entry));
    }

    private void InformInviteToObservers(BattleTeamMemberInfo entry)
    {
        _friendBattleStateObservers.ForEach(o => o.InviteSend(entry));
    }

    private void InformAcceptTosObservers(BattleTeamMemberInfo entry)
    {
        _friendBattleStateObservers.ForEach(o => o.AcceptSend(entry));
    }

    /// <summary>
    /// Used around server calls so no cell can start a second request before the answer arrives.
    /// </summary>
    private void DisableButtons()
    {
        _friendBattleStateObservers.ForEach(o => o.DisableButtons());
    }

    private void EnableButtons()
    {
        _friendBattleStateObservers.ForEach(o => o.EnableButtons());
    }

    private void RegisterFriendBattleStateObserver(FriendRankingStateObserver observer)
    {
        _friendBattleStateObservers.Add(observer);
    }

    private void RemoveFriendBattleStateObserver(FriendRankingStateObserver observer)
    {
        _friendBattleStateObservers.Remove(observer);
    }

    /// <summary>
    /// The tab bar is cast with as, so a tab bar of another type gives null here.
    /// </summary>
    private void DisableTabs()
    {
        (TabBarViewController as LeagueHubViewController).DisableTabs();
    }

    /// <summary>
    /// Undoes what PlayWith or an accept set up: clears the pending friend, stops waiting for a
    /// match and re-enables tabs.
    /// </summary>
    private void ReleaseUI()
    {
        _waitingFor = null;
        _battleRequestsClient.CancelWaitForMatch();
        (TabBarViewController as LeagueHubViewController).EnableTabs();
    }
}
