/*
 * Boots the game. Initialize builds a Player and scene wireframe, then opens the metagame
 * connection and starts the localized-string download side by side. It registers InitializeGame as
 * the task barrier's completion and marks the barrier's "connection" and "remote_localization"
 * tasks done as each one finishes. On the first connection Connected loads player caches and
 * configs; on later reconnects it reloads them. It stores the results in fields that
 * InitializeGame wires into analytics, store, notifications and the factory graph. InitializeGame
 * then routes to onboarding, a rejoined match, the tutorial hub, a pending replay or the main
 * menu, while client callbacks handle failures, kicks, redirects, maintenance and forced updates.
 */
using System.Diagnostics.CodeAnalysis;
using UnityEngine;
using System.Collections;
using Pitaya;
using UI;
using System;
using System.Collections.Generic;
using BRIBEVEL.Modules;
using UnityEngine.SceneManagement;

/// <summary>
/// Carries what Initialize needs from its caller: the barrier whose completion runs InitializeGame,
/// and the load-progress map handed to the wireframe's Start.
/// </summary>
public class InitializationProgress {
    public TaskBarrier taskBarrier;
    public LoadProgressMap progressMap;
}

public class GameInitializer {

    private App.IAppDelegate _appDelegate;

    private Player _player;

    private SceneWireframe _wireframe;

    /// <summary>
    /// _client and _queue are created together in InitializePitayaClient and replaced together on a
    /// redirection; the queue wraps this client, and Reload resumes its requests after a reconnect.
    /// </summary>
    private MetagameClient _client;

    private MetagameClientQueue _queue;

    /// <summary>
    /// Built on the first connection while the wireframe is starting and then kept, so every later
    /// reconnect calls Reload on this same instance.
    /// </summary>
    private MetagameLoaderClient _loader;

    /// <summary>
    /// First built in InitializeWireframe over freshly constructed caches and configs, then
    /// replaced in InitializeGame by one backed by the loaded metagame caches.
    /// </summary>
    private ITennisAnalytics _analytics;

    private TennisAds _tennisAds;

    private TennisNotifications _notifications;    

    private BasicViewControllerFactory _basicVcFactory;

    private GameplayAssetsFactory _gameplayAssetsFactory;

    private GameplayParametersFactory _gameplayParametersFactory;

    private ViewControllerFactory _vcFactory;

    private TourAssetsCollection _tourAssetsCollection;

    private BagAssetsFactory _bagAssetsFactory;

    private ShopCoinsFactory _shopCoinsFactory;

    private ShopBagsFactory _shopBagsFactory;

    private ShopGemsFactory _shopGemsFactory;    

    private ShopConsumablesFactory _shopConsumablesFactory;

    private GemsPromotionFactory _gemsPromotionFactory;

    private ItemAssetsCollection _itemAssetsCollection;

    private EmojiAssetsCollection _emojiAssetsCollection;

    private DownloadableConfigs _downloadableConfigs;

    private CoroutineWrapper _coroutineWrapper;

    private ExternalRequestHandler _externalRequestHandler;

    private AsyncLoader _asyncLoader;

    /// <summary>
    /// Created once in the constructor and passed to the view controller factory and to every
    /// MatchFactory built in this class.
    /// </summary>
    private MainHubPresentRequestPool _mainHubPresentPool;

    private IAssetBundleLibrary _assetBundleLibrary;

    private IRuntimeConfiguration _configuration;

    private ITennisDebugMenu _debugMenu;

    /// <summary>
    /// _cacheCollection, _configCollection and _clock are filled by the first Load callback;
    /// InitializeGame and the match-start methods read them, so none of these may run before that
    /// callback.
    /// </summary>
    private MetagameCacheCollection _cacheCollection;

    private MetagameConfigCollection _configCollection;

    /// <summary>
    /// Set by Load or Reload when the server reports a match to rejoin, and cleared once
    /// RejoinMatch has loaded the tour scene.
    /// </summary>
    private RejoinMatchInfo _rejoinMatchInfo;

    /// <summary>
    /// Assigned near the end of InitializeGame; the replay setup, GotoGameplayOnboard and
    /// RejoinMatch all call it, so they only work after that assignment.
    /// </summary>
    private MetagameClientFactory _clientFactory;

    private TennisStoreKit _tennisStoreKit;

    /// <summary>
    /// Null until the first Load callback stores the clock; the Reload callback receives no clock
    /// and does not reassign it.
    /// </summary>
    private SafeClock _clock;

    /// <summary>
    /// Only stores the injected dependencies and creates the present-request pool; no connection or
    /// scene work happens until Initialize.
    /// </summary>
    public GameInitializer(App.IAppDelegate appDelegate,
                           IRuntimeConfiguration runtimeConfig,
                           BasicViewControllerFactory basicVcFactory,
                           GameplayAssetsFactory gameplayAssetsFactory,
                           GameplayParametersFactory gameplayParametersFactory,
                           IAssetBundleLibrary assetBundleLibrary,
                           TourAssetsCollection tourAssetsCollection,
                           BagAssetsFactory bagAssetsFactory,
                           ShopCoinsFactory shopCoinsFactory,
                           ShopBagsFactory shopBagsFactory,
                           ShopGemsFactory shopGemsFactory,
                           ShopConsumablesFactory shopConsumablesFactory,
                           GemsPromotionFactory gemsPromotionFactory,
                           ItemAssetsCollection itemAssetsCollection,
                           EmojiAssetsCollection emojiAssetsCollection,
                           DownloadableConfigs downloadableConfigs,
                           CoroutineWrapper coroutineWrapper,
                           ExternalRequestHandler externalRequestHandler,
                           AsyncLoader asyncLoader,
                           ITennisDebugMenu debugMenu) {

        _appDelegate = appDelegate;
        _configuration = runtimeConfig;
        _basicVcFactory = basicVcFactory;
        _gameplayAssetsFactory = gameplayAssetsFactory;
        _gameplayParametersFactory = gameplayParametersFactory;
        _assetBundleLibrary = assetBundleLibrary;
        _tourAssetsCollection = tourAssetsCollection;
        _bagAssetsFactory = bagAssetsFactory;
        _shopCoinsFactory = shopCoinsFactory;
        _shopBagsFactory = shopBagsFactory;
        _shopGemsFactory = shopGemsFactory;
        _shopConsumablesFactory = shopConsumablesFactory;
        _gemsPromotionFactory = gemsPromotionFactory;
        _itemAssetsCollection = itemAssetsCollection;
        _emojiAssetsCollection = emojiAssetsCollection;
        _downloadableConfigs = downloadableConfigs;
        _coroutineWrapper = coroutineWrapper;
        _externalRequestHandler = externalRequestHandler;
        _asyncLoader = asyncLoader;
        _debugMenu = debugMenu;

        _mainHubPresentPool = new MainHubPresentRequestPool();
    }

    /// <summary>
    /// These setters replace dependencies that are read when InitializeGame and the match-start
    /// methods build their factories, so a replacement only affects objects built afterwards.
    /// </summary>
    public void SetAssetBundleLibrary(IAssetBundleLibrary assetBundleLibrary) {
        _assetBundleLibrary = assetBundleLibrary;
    }

    public void SetGameplayParameterFactory(GameplayParametersFactory gameplayParametersFactory) {
        _gameplayParametersFactory = gameplayParametersFactory;
    }

    public void SetGameplayAssetsFactory(GameplayAssetsFactory gameplayAssetsFactory) {
        _gameplayAssetsFactory = gameplayAssetsFactory;
    }

    [SuppressMessage("ReSharper", "UseLambdaForDelegate")]
    public void Initialize(InitializationProgress progress) {

        // The player comes from Defines.environment here; a server redirection later rebuilds it
        // with the environment the server sends.
        Player player = new Player(Defines.environment);

        InitializeWireframe(player);

        _wireframe.Start(progress.progressMap);

        CrashlyticsWrapper.SetKeyValue("PublicId", player.PublicId);

        // InitializeGame reads _cacheCollection and _configCollection, which Connected's Load
        // callback stores just before it marks the "connection" task done.
        progress.taskBarrier.DestroyCompletionAfterExecution();
        progress.taskBarrier.AddCompletion(() => {
            Logger.Log("AppDelegate::TaskBarrier Complete");
            InitializeGame();
        });

        // The "connection" task is registered before Connect is called, so it is already pending
        // when a connection callback marks it done.
        progress.taskBarrier.AddTask("connection");
        InitializePitayaClient(Defines.metagameUrl, () => {
            progress.taskBarrier.TaskDone("connection");
        });
        
        _wireframe.PresentLoadingView("main_menu_or_rejoin_match");
        // Each placeholder is later replaced by a CompletedLoadProgress of the same name: remote
        // localization in LoadLanguage, connect and config in Connected. The fourth name depends
        // on whether the player already has a server account.
        _wireframe.AddLoadProgress(new ZeroLoadProgress("remote_localization_progress"));
        _wireframe.AddLoadProgress(new ZeroLoadProgress("connect_progress"));
        _wireframe.AddLoadProgress(new ZeroLoadProgress("config_progress"));        
        _wireframe.AddLoadProgress(new ZeroLoadProgress(player.HasServerAccount() ? "gameplay_scene_progress" : "main_menu_progress"));
        // As a coroutine, the language download runs alongside the connection, and LoadLanguage
        // adds its own "remote_localization" task to the barrier.
        _coroutineWrapper.StartCoroutine(LoadLanguage(progress));
    }

    #pragma warning disable CS0162
    private IEnumerator LoadLanguage(InitializationProgress progress) {
        progress.taskBarrier.AddTask("remote_localization");        
        // The stored preference is chosen from the list that GetAvailableLanguages returns.
        string language = new TennisAppPreferences().GetLanguage(LocalizationManager.Instance.GetAvailableLanguages());
        yield return LocalizationManager.Instance.SetPreferredLanguage(language);
        // Elapsed time is measured from after the preferred language is set, so it includes the
        // download attempts and the waits between them.
        var startTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        var timeoutNumber = 0;
        var unexpectedError = false;
        bool retry;
        // Each Timeout bumps the counter and retries while fewer than three have happened: counts
        // 1 and 2 retry, and 3 stops, giving at most three attempts. UnexpectedError stops at
        // once; any other status leaves retry false, since it is reset on each pass.
        do {
            retry = false;
            // retry is read after this yield, so the status callback must have run by the time
            // DownloadStrings finishes.
            yield return LocalizationManager.Instance.DownloadStrings((downloadStatus, lang) => {
                if (downloadStatus == LocalizationManager.DownloadStatus.Timeout) {
                    timeoutNumber++;
                    retry = timeoutNumber < 3;
                } else if (downloadStatus == LocalizationManager.DownloadStatus.UnexpectedError) {
                    unexpectedError = true;
                    retry = false;
                }
            });

            if (retry) {
                yield return new WaitForSeconds(0.7f);
            }
        } while (retry);

        var elapsedTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - startTime;

        // Both reports can fire for one load, for example after two timeouts followed by an
        // unexpected error.
        if(timeoutNumber > 0){
            _analytics.DownloadLanguageTimeoutError(timeoutNumber, elapsedTime);
        }

        if(unexpectedError){
            _analytics.DownloadLanguageUnexpectedError(elapsedTime);
        }
        // The progress entry and the barrier task are completed whatever the download outcome, so
        // failed string downloads still let startup continue.
        _wireframe.AddLoadProgress(new CompletedLoadProgress("remote_localization_progress"));
        progress.taskBarrier.TaskDone("remote_localization");
    }
    #pragma warning restore CS0162

    public void Destroy() {
        Logger.Log("GameInitializer destroyed");
        _wireframe.Destroy();
        // _tennisStoreKit only exists once InitializeGame has run, hence the check.
        if (_tennisStoreKit != null) {
            _tennisStoreKit.UnregisterCallbacks();
        }
        // Queued requests and the client's callbacks are cleared before Disconnect, which detaches
        // the handlers set in InitializePitayaClient before the connection closes.
        if (_client != null) {
            _queue.ClearAllRequests();
            _client.ClearCallbacks();
            _client.Disconnect();
            _client.Destroy();
        }
    }

    public void OnApplicationFocus(bool focus) {
        _wireframe.OnApplicationFocus(focus);
    }

    public void OnApplicationPause(bool pause) {
        _wireframe.OnApplicationPause(pause);
        // _client is null until Initialize creates it, so a pause before then reaches only the
        // wireframe.
        _client?.OnApplicationPause(pause, _wireframe);
    }

    #pragma warning disable CS0162
    private void InitializeWireframe(Player player) {
        // Runs at startup and again on each redirection, replacing _player, _analytics and
        // _wireframe each time.
        _player = player;
        // This analytics instance is built over new cache and config objects because metagame data
        // has not loaded yet; InitializeGame swaps it for one over the loaded caches.
        _analytics = new TennisAnalytics(player, new MetagamePlayerCache(player), new PlayerInventoryCache(new ItemConfigCollection()), new MetagameBagCache(new MetagameBagsConfig(), _clock), new MetagameTourConfig(), new MetagameBagsConfig());
        Framework.RootScene = SceneManager.GetSceneByName("GameScene");
        _wireframe = new SceneWireframe(_basicVcFactory);
    }
    #pragma warning restore CS0162

    [SuppressMessage("ReSharper", "UseLambdaForDelegate")]
    private void InitializePitayaClient(string metagameUrl, Action firstConnectedCallback) {
        // The port always comes from Defines, including after a redirection, which supplies only a
        // new URL.
        _client = new MetagameClient(metagameUrl, Defines.metagamePort, CreatePitayaClient());
        _queue = new MetagameClientQueue(_client);

        // Connect and reconnect share one handler; Connected chooses between a full Load and a
        // Reload by whether the wireframe is still starting.
        Action<MetagameClient> connectionCallback = (client) => {
            Connected(client, firstConnectedCallback);
        };
        _client.ConnectedCallback = connectionCallback;
        _client.ReconnectedCallback = connectionCallback;
        _client.FailureCallback = ConnectionFailure;
        _client.KickedCallback = Kicked;
        _client.DisconnectedCallback = Disconnected;

        // Connect is called only after all callbacks are assigned.
        _client.Connect();
    }

    [SuppressMessage("ReSharper", "UseLambdaForDelegate")]
    private void Connected(MetagameClient client, Action loadCompletion) {
        _wireframe.AddLoadProgress(new CompletedLoadProgress("connect_progress"));
        Logger.Log("AppDelegate: Connected");

        // A 404 is logged as an invalid player and any other code as a server error. Both
        // disconnect and show the metagame connection error, whose retry calls Reconnect and so
        // comes back through Connected.
        Action<string> errorCallback = (errorCode) => {            
            if (errorCode.Contains("404")) {
                Logger.Log("AppDelegate: Invalid Player Error");
            } else {
                Logger.Log($"AppDelegate: Load Player Server Error: {errorCode}");
            }
            client.Disconnect();
            _wireframe.PresentConnectionError("metagame", () => {
                Logger.Log($"AppDelegate: Reconnect!");
                client.Reconnect();
            });
        };
        // A redirection discards the client and wireframe but keeps the wireframe's progress map,
        // so loading progress carries over. It rebuilds the player for the server-given
        // environment and connects to the new URL with the same loadCompletion, so the new
        // connection finishes the barrier's "connection" task.
        Action<string, string> redirectionCallback = (metagameUrl, env) => {
            Logger.Log($"AppDelegate: Redirected");
            client.Disconnect();
            client.Destroy();
            var loadingViews = _wireframe.LoadProgressMap;
            Player player = new Player(env);
            _wireframe.Destroy();
            InitializeWireframe(player);
            _wireframe.Start(loadingViews);
            InitializePitayaClient(metagameUrl, loadCompletion);
        };
        Action updateCallback = () => {
            client.Disconnect();
            UpdateRequired();
        };
        Action maintenanceCallback = () => {
            client.Disconnect();
            MaintenanceBreak(client);
        };

        // First connection: builds the login, config and shop clients the loader needs, then
        // performs a full Load.
        if (_wireframe.isStarting()) {
            MetagameLoginClient loginClient = new MetagameLoginClient(client);
            MetagameConfigClient configClient = new MetagameConfigClient(_client, _downloadableConfigs);
            MetagameShopClient shopClient = new MetagameShopClient(_client, _queue, null, null, null, null, null, null, null);
            _loader = new MetagameLoaderClient(_player, loginClient, configClient, shopClient, _gameplayParametersFactory);
            // The fields are stored before loadCompletion, because that call finishes the
            // "connection" task and InitializeGame reads them.
            _loader.Load((cacheCollection, configCollection, rejoinMatchInfo, clock) => {
                _wireframe.AddLoadProgress(new CompletedLoadProgress("config_progress"));
                _wireframe.DismissLoading("metagame");
                _cacheCollection = cacheCollection;
                _configCollection = configCollection;
                _rejoinMatchInfo = rejoinMatchInfo;
                _clock = clock;
                Logger.Log("Load Metagame complete!");
                loadCompletion();
            }, errorCallback, redirectionCallback, updateCallback, maintenanceCallback);
        } else {
            // Reconnect after startup: reloads through the same loader, resumes the queued
            // requests and updates only the rejoin info; the cache, config and clock fields are
            // not reassigned.
            _loader.Reload((cacheCollection, configCollection, rejoinMatchInfo) => {
                _queue.ResumeRequests();
                _wireframe.AddLoadProgress(new CompletedLoadProgress("config_progress"));
                _wireframe.DismissLoading("metagame");
                Logger.Log("Reload Metagame complete!");

                _analytics.AllPlayerCards();
                _analytics.StoreContents();

                _rejoinMatchInfo = rejoinMatchInfo;
                // A rejoin starts from here only when the current view is not a gameplay view, so
                // a reconnect during a match does not start it again.
                if (_rejoinMatchInfo != null && _wireframe.CurrentViewController is IGameplayViewController == false) {
                    RejoinMatch();
                }
            }, errorCallback, redirectionCallback, updateCallback, maintenanceCallback);
        }
    }

    [SuppressMessage("ReSharper", "UseLambdaForDelegate")]
    private void InitializeGame() {
        CrashlyticsWrapper.SetKeyValue("PublicId", _player.PublicId);
        // Replaces the startup analytics with one backed by the loaded caches and configs.
        _analytics = new TennisAnalytics(_player,
            _cacheCollection.PlayerCache,
            _cacheCollection.PlayerInventoryCache,
            _cacheCollection.BagCache,
            _configCollection.TourConfig,
            _configCollection.BagsConfig);
            
        _analytics.AllPlayerCards();
        _analytics.StoreContents();
        _analytics.StartSession();
        Notifications.AskForPermission();

        _tennisStoreKit = new TennisStoreKit(_configCollection.ShopConfig.GetSKUs(), _cacheCollection.PlayerCache.PublicId);

        _notifications = new TennisNotifications(
            _cacheCollection.BagCache,
            _cacheCollection.PlayerCache,
            _cacheCollection.PlayerShopCache,
            _cacheCollection.LeagueCache,
            _cacheCollection.TutorialCache,
            _clock);

        ItemAssetsFactory itemAssetsFactory = new ItemAssetsFactory(_assetBundleLibrary.BundleItemAssets, _itemAssetsCollection, _configCollection.ItemsConfig);
        
        Logger.Log("GameInitializer::InitializeGame");
        CharacterCurveParameters characterCurveParameters = _gameplayParametersFactory.CreateCharacterCurveParameters();
        Logger.Log("GameInitializer::InitializeGame::CreateCharacterCurveParameters");
        EmojiAssetsFactory emojiAssetsFactory = new EmojiAssetsFactory(_assetBundleLibrary.BundleEmojiAssets, _emojiAssetsCollection);
        TourAssetsFactory tourAssetsFactory = new TourAssetsFactory(_assetBundleLibrary.BundleViewPrefabs, _tourAssetsCollection);

        LocalGameplayMatchFactory localGameplayMatchFactory = new LocalGameplayMatchFactory(_configCollection.ItemsConfig, characterCurveParameters);
        // The battle requests client and the client factory refer to each other. The client is
        // built first and passed to the factory, then given the factory through SetClientFactory.
        MetagameBattleRequestsClient metagameBattleRequestsClient = new MetagameBattleRequestsClient(_client, _queue, localGameplayMatchFactory, _cacheCollection.BattleRequestsCache);
        MetagameClientFactory clientFactory = new MetagameClientFactory(_client, _queue, _tennisStoreKit, _cacheCollection, _configCollection, localGameplayMatchFactory, _coroutineWrapper, metagameBattleRequestsClient);
        _tennisAds = new TennisAds(_client, _cacheCollection.PlayerCache);
        
        metagameBattleRequestsClient.SetClientFactory(clientFactory);

        _vcFactory = new ViewControllerFactory(_appDelegate, _asyncLoader, _coroutineWrapper, _externalRequestHandler, _assetBundleLibrary,
            _assetBundleLibrary.BundleViewPrefabs, _basicVcFactory, _wireframe, _cacheCollection, _configCollection,
            clientFactory, itemAssetsFactory, tourAssetsFactory, _gameplayAssetsFactory, _gameplayParametersFactory, 
            localGameplayMatchFactory, _analytics, _tennisAds, _bagAssetsFactory, _itemAssetsCollection, _tourAssetsCollection,
            _shopCoinsFactory, _shopGemsFactory, _shopBagsFactory, _gemsPromotionFactory, _clock, _mainHubPresentPool, emojiAssetsFactory, _emojiAssetsCollection);
        
        _debugMenu.SetupClients(clientFactory.CreateMetagameCheatsClient());
        
        // RuntimeConfigurator needs _vcFactory through GameplayInputFactory, so it is built after
        // the view controller factory. It is then injected by setters into the client factory, the
        // view controller factory and the gameplay assets factory.
        IRuntimeConfigurator runtimeConfigurator = new RuntimeConfigurator(new GameplayInputFactory(_vcFactory, _gameplayAssetsFactory), _configuration);

        clientFactory.SetRuntimeConfig(runtimeConfigurator);
        _vcFactory.SetRuntimeConfig(runtimeConfigurator);
        _gameplayAssetsFactory.SetRuntimeConfig(runtimeConfigurator);
        _clientFactory = clientFactory;

        Logger.Log("AppDelegate::StartGame");

        _wireframe.SetupPushNotification(_clientFactory.GetMetagameBattleRequestsClient(), _clientFactory.CreateMetagamePictureClient());
        _wireframe.DismissLoading("starting");
        
        // Two independent checks of the tutorial cache: isFirstSession means the gameplay startup
        // tutorial is not done, and isTutorialFinished means the current tutorial is FINISHED.
        bool isFirstSession = !_cacheCollection.TutorialCache.IsTutorialDone(TutorialUtils.GetTutorialId(Tutorials.GAMEPLAY_STARTUP_TUTORIAL));
        bool isTutorialFinished = _cacheCollection.TutorialCache.GetCurrentTutorial() == Tutorials.FINISHED;

        //Setup Replay Handler
        if (isTutorialFinished)
        {
            // Replays are only handled once the whole tutorial is finished; the handler gets its
            // own MatchFactory and LocalClientServerFactory.
            _externalRequestHandler.ReplayRequestHandler.SetReplayHandler(new ReplayPlayer(_wireframe, _coroutineWrapper, localGameplayMatchFactory,
                new LocalClientServerFactory(_coroutineWrapper), new MatchFactory(
                _asyncLoader, _externalRequestHandler, _vcFactory, itemAssetsFactory,
                _gameplayAssetsFactory, _gameplayParametersFactory, _analytics,
                _cacheCollection.PlayerCache, _cacheCollection.TutorialCache, _cacheCollection.OneTimeOfferCache, _cacheCollection.BagCache, _configCollection, _tourAssetsCollection,
                runtimeConfigurator, _cacheCollection.PlayerShopCache, _coroutineWrapper, new Rating(_cacheCollection.PlayerCache, _vcFactory, _analytics), _mainHubPresentPool,
                _clientFactory.CreateMetagameShopClient(),
                _clientFactory.CreateMetagameLeaguesClient(),
                emojiAssetsFactory,
                _emojiAssetsCollection
            ), _vcFactory, _tourAssetsCollection, _cacheCollection.PlayerCache, _clientFactory.CreateReplayClient(), _configCollection.LocalHash));
        }

        // Routing order is onboarding, then rejoin, then tutorial hub, then pending replay, then
        // main menu. For example, a player with the tutorial finished and rejoin info rejoins even
        // if a replay is pending, while a first-session player goes to onboarding even with rejoin
        // info.
        if (isFirstSession)
        {
            GotoGameplayOnboard(localGameplayMatchFactory, itemAssetsFactory, emojiAssetsFactory, runtimeConfigurator);
        } else if (_rejoinMatchInfo != null) {
            RejoinMatch(localGameplayMatchFactory, itemAssetsFactory, emojiAssetsFactory, runtimeConfigurator);
        } else if (!isTutorialFinished)
        {
            GotoTutorialMenu();
        }
        else if (_externalRequestHandler.ReplayRequestHandler.HasPendingReplay())
        {
            _wireframe.DismissLoading("main_menu_or_rejoin_match");
            _externalRequestHandler.ReplayRequestHandler.PlayPendingReplay();
        }
        else
        {
            GotoMenu();
        }
    }

    /// <summary>
    /// Called from the Reload path, where InitializeGame's local factories no longer exist: it
    /// rebuilds the match and asset factories and the runtime configurator from the current fields,
    /// then calls the full overload.
    /// </summary>
    private void RejoinMatch() {
        CharacterCurveParameters characterCurveParameters = _gameplayParametersFactory.CreateCharacterCurveParameters();
        LocalGameplayMatchFactory localGameplayMatchFactory = new LocalGameplayMatchFactory(_configCollection.ItemsConfig, characterCurveParameters);
        IRuntimeConfigurator runtimeConfigurator = new RuntimeConfigurator(new GameplayInputFactory(_vcFactory, _gameplayAssetsFactory), _configuration);
        ItemAssetsFactory itemAssetsFactory = new ItemAssetsFactory(_assetBundleLibrary.BundleItemAssets, _itemAssetsCollection, _configCollection.ItemsConfig);
        EmojiAssetsFactory emojiAssetsFactory = new EmojiAssetsFactory(_assetBundleLibrary.BundleEmojiAssets, _emojiAssetsCollection);

        RejoinMatch(localGameplayMatchFactory, itemAssetsFactory, emojiAssetsFactory, runtimeConfigurator);
    }

    private void GotoGameplayOnboard(LocalGameplayMatchFactory localGameplayMatchFactory,
        ItemAssetsFactory itemAssetsFactory, EmojiAssetsFactory emojiAssetsFactory, IRuntimeConfigurator runtimeConfigurator) {
        _wireframe.PresentLoadingView("loading");
        _wireframe.DismissLoading("main_menu_or_rejoin_match");
        Rating rating = new Rating(_cacheCollection.PlayerCache, _vcFactory, _analytics);
        MatchFactory matchFactory = new MatchFactory(_asyncLoader, _externalRequestHandler, _vcFactory, itemAssetsFactory, _gameplayAssetsFactory, _gameplayParametersFactory, _analytics,
            _cacheCollection.PlayerCache, _cacheCollection.TutorialCache, _cacheCollection.OneTimeOfferCache, _cacheCollection.BagCache, _configCollection, _tourAssetsCollection,
            runtimeConfigurator, _cacheCollection.PlayerShopCache, _coroutineWrapper, rating, _mainHubPresentPool, _clientFactory.CreateMetagameShopClient(),
            _clientFactory.CreateMetagameLeaguesClient(), emojiAssetsFactory, _emojiAssetsCollection);
        LocalClientServerFactory localClientServerFactory = new LocalClientServerFactory(_coroutineWrapper);
        LocalMatchFactory localMatchFactory = new LocalMatchFactory(matchFactory, localClientServerFactory, _configCollection.ItemsConfig, _cacheCollection.PlayerInventoryCache,
            _cacheCollection.PlayerCache, _vcFactory, _clientFactory, _wireframe, _analytics, _appDelegate);
        PracticeFactory practiceFactory = new PracticeFactory(_cacheCollection.PlayerCache, _cacheCollection.PlayerInventoryCache, localGameplayMatchFactory, matchFactory, _clientFactory.CreateTutorialClient());
        // Onboarding plays in the first tour of the tour config, so that config must list at least
        // one tour; its scene is loaded additively.
        TourInfoHolder firstTour = _configCollection.TourConfig.GetTours()[0];
        string firstTourScene = _tourAssetsCollection.GetSceneNameById(firstTour.TourId);
        SceneLoader sceneLoader = new SceneLoader(firstTourScene);
        sceneLoader.Load((scene) => {
            _wireframe.SetActiveScene(scene);
            // A null handler is swapped in, so replays are switched off for the onboarding match.
            _externalRequestHandler.ReplayRequestHandler = new NullReplayRequestHandler();
            // If the startup tutorial step is already DONE, a short onboard local match is played;
            // otherwise the practice onboarding is built on the dispatched callback.
            if (_clientFactory.CreateTutorialClient().GetTutorialStep(Tutorials.GAMEPLAY_STARTUP_TUTORIAL) == (int)GameplayStartupTutorialSteps.DONE){
                localMatchFactory.CreateOnboardShortLocalMatch(
                    () => {
                        // When onboarding ends, loading views cover the switch while the tour
                        // scene unloads and GameScene becomes active again; the tutorial hub is
                        // presented at once, without waiting for the unload.
                        _wireframe.PresentLoadingView("main_menu");
                        _wireframe.PresentLoadingView("unload_scene");
                        sceneLoader.Unload(() => {
                            _wireframe.SetActiveScene("GameScene");
                            _wireframe.DismissLoading("unload_scene");
                        });
                        TutorialMainHubViewController svc1 = _vcFactory.CreateTutorialMainHubViewController();
                        _wireframe.PresentViewController(svc1);
                    },
                    gameplayVc => {
                        // Runs with the gameplay view once it is ready, so loading is dismissed as
                        // the view is presented.
                        _wireframe.DismissLoading("loading");
                        _wireframe.PresentViewController(gameplayVc);
                    }
                );
                
            } else {
                _coroutineWrapper.DispatchAsync(() => {
                    SceneViewController svc = practiceFactory.CreatePracticeOnboard(_wireframe, localMatchFactory,
                        () => {
                            _wireframe.PresentLoadingView("main_menu");
                            _wireframe.PresentLoadingView("unload_scene");
                            sceneLoader.Unload(() => {
                                _wireframe.SetActiveScene("GameScene");
                                _wireframe.DismissLoading("unload_scene");
                            });
                            TutorialMainHubViewController svc1 = _vcFactory.CreateTutorialMainHubViewController();
                            _wireframe.PresentViewController(svc1);}
                    );
                    _wireframe.PresentViewController(svc);
                });
            }
            
        }, LoadSceneMode.Additive);
    }

    /// <summary>
    /// Loads the rejoined match's tour scene additively and hands it to a
    /// SinglePlayerMatchInitializer, whose three callbacks cover cancel, successful init and init
    /// error.
    /// </summary>
    [SuppressMessage("ReSharper", "UseLambdaForDelegate")]
    private void RejoinMatch(LocalGameplayMatchFactory localGameplayMatchFactory, ItemAssetsFactory itemAssetsFactory, EmojiAssetsFactory emojiAssetsFactory,
        IRuntimeConfigurator runtimeConfigurator) {
        _wireframe.SetActiveScene("GameScene");
        // The gameplay client targets the match id, address and port stored in the rejoin info.
        IGameplayClient client = _clientFactory.CreateGameplayClient(_rejoinMatchInfo.MatchId, _rejoinMatchInfo.Ip, _rejoinMatchInfo.Port);
        Rating rating = new Rating(_cacheCollection.PlayerCache, _vcFactory, _analytics);
        MatchFactory matchFactory = new MatchFactory(_asyncLoader, _externalRequestHandler, _vcFactory, itemAssetsFactory,
            _gameplayAssetsFactory, _gameplayParametersFactory, _analytics, _cacheCollection.PlayerCache, _cacheCollection.TutorialCache, _cacheCollection.OneTimeOfferCache, _cacheCollection.BagCache, 
            _configCollection, _tourAssetsCollection, runtimeConfigurator, _cacheCollection.PlayerShopCache, _coroutineWrapper, rating, _mainHubPresentPool,
            _clientFactory.CreateMetagameShopClient(), _clientFactory.CreateMetagameLeaguesClient(), emojiAssetsFactory, _emojiAssetsCollection);
        // A resumed match loads the scene of the tour that the rejoin info holds.
        string tourSceneName = _tourAssetsCollection.GetSceneNameById(_rejoinMatchInfo.TourId);

        _wireframe.PresentLoadingView("loading");
        // A null handler is swapped in, so replays are disabled while the rejoined match runs.
        _externalRequestHandler.ReplayRequestHandler = new NullReplayRequestHandler();
        
        SceneLoader sceneLoader = new SceneLoader(tourSceneName);
        sceneLoader.Load((scene) => {
            _wireframe.SetActiveScene(tourSceneName);
            SinglePlayerMatchInitializer initializer = new SinglePlayerMatchInitializer(_cacheCollection.PlayerCache, matchFactory, _wireframe, runtimeConfigurator);
            initializer.Initialize(localGameplayMatchFactory.CreateMatchmakingData(_rejoinMatchInfo.TourId, _rejoinMatchInfo.MatchmakingData), client, () => {
                //cancel callback
                _wireframe.PresentLoadingView("main_menu");
                // Cancelling unloads the tour scene, restores GameScene and returns to the main
                // menu.
                _wireframe.PresentLoadingView("unload_gameplay_scene");
                sceneLoader.Unload(() => {
                    _wireframe.SetActiveScene("GameScene");
                    _wireframe.DismissLoading("unload_gameplay_scene");
                });
                GotoMenu();
            }, (matchData, gameplayVc) => {
                //match init callback
                int tourNumber = _configCollection.TourConfig.GetTourById(matchData.TourId).TourNumber;
                // Match memory takes the tour number from the config, the match id, the local
                // player's profile id and the opponent's player id.
                _analytics.SetMatchMemory(tourNumber, matchData.MatchId, matchData.GetPlayerGameplayProfile(_cacheCollection.PlayerCache.PublicId).Id,
                    GetOpponentGameplayProfile(matchData).PlayerId);
                // The gameplay view is presented before the client reports ready for the match.
                _wireframe.PresentViewController(gameplayVc);
                client.SendReadyForMatch();
                _wireframe.DismissLoading("loading");
                 }, (reason, message) => {
                //match init error callback
                _wireframe.PresentLoadingView("unload_gameplay_scene");
                // On an init error the tour scene is unloaded, the matchmaking error is reported
                // and the main menu is shown, with the server message displayed over it.
                _wireframe.DismissLoading("loading");
                sceneLoader.Unload(() => {
                    _wireframe.SetActiveScene("GameScene");
                    _wireframe.DismissLoading("unload_gameplay_scene");
                });
                _analytics.MatchmakingError(reason);
                _wireframe.PresentLoadingView("main_menu");
                GotoMenu();
                _wireframe.ShowMessage(message);
            });
            
            _wireframe.DismissLoading("main_menu_or_rejoin_match");
            
            
            // The arguments built from _rejoinMatchInfo were evaluated when Initialize was called,
            // and the callbacks read matchData instead, so the field can be cleared here.
            _rejoinMatchInfo = null;
        }, LoadSceneMode.Additive);
    }

    private PlayerGameplayProfile GetOpponentGameplayProfile(MatchData matchData) {
        // Finds the local player's short game id by public id, removes that entry from the
        // dictionary Profiles returns, and returns the first remaining profile. With two players
        // that is the opponent; with more, it is whichever key enumerates first.
        short playerGameId = matchData.GameIds()[_cacheCollection.PlayerCache.PublicId];
        IDictionary<short, PlayerGameplayProfile> dictionary = matchData.Profiles();
        dictionary.Remove(playerGameId);
        IEnumerator<short> enumerator = dictionary.Keys.GetEnumerator();
        enumerator.MoveNext();
        return dictionary[enumerator.Current];
    }

    [SuppressMessage("ReSharper", "UseLambdaForDelegate")]
    private void GotoMenu() {
        MainHubViewController svc = _vcFactory.CreateMainHubViewController();
        _wireframe.PresentViewController(svc);
    }

    [SuppressMessage("ReSharper", "UseLambdaForDelegate")]
    private void GotoTutorialMenu() {
        TutorialMainHubViewController svc = _vcFactory.CreateTutorialMainHubViewController();
        _wireframe.PresentViewController(svc);
    }

    private void GameConfigDownloadError(string msg) {
    }

    /// <summary>
    /// Failures and kicks show the same retry error; Reconnect fires ReconnectedCallback, which
    /// leads back into Connected.
    /// </summary>
    [SuppressMessage("ReSharper", "UseLambdaForDelegate")]
    private void ConnectionFailure(MetagameClient client) {
        Logger.Log("AppDelegate: Connection Failed");

        _wireframe.PresentConnectionError("metagame", () => {
            Logger.Log("AppDelegate: Reconnect!");
            client.Reconnect();
        });
    }

    [SuppressMessage("ReSharper", "UseLambdaForDelegate")]
    private void Kicked(MetagameClient client) {
        Logger.Log("AppDelegate: Kicked");

        _wireframe.PresentConnectionError("metagame", () => {
            Logger.Log("AppDelegate: Reconnect!");
            client.Reconnect();
        });
    }

    /// <summary>
    /// The "metagame" loading view shown here is dismissed by the Load or Reload callback in
    /// Connected once data is back.
    /// </summary>
    [SuppressMessage("ReSharper", "UseLambdaForDelegate")]
    private void Disconnected() {
        Logger.Log("AppDelegate: Disconnected");
       _wireframe.PresentLoadingView("metagame");
    }

    /// <summary>
    /// The try-again button dismisses and destroys the popup before reconnecting; the popup is
    /// presented on whichever view controller is current.
    /// </summary>
    [SuppressMessage("ReSharper", "UseLambdaForDelegate")]
    private void MaintenanceBreak(MetagameClient client) {
        Logger.Log("AppDelegate: Maintenance Break");
        IGenericPopupViewController popup = _basicVcFactory.CreateGenericPopupViewController();
        popup.Setup(LocalizationManager.Instance.GetLocalizedString("build_popup_maintenance_title"),
                    LocalizationManager.Instance.GetLocalizedString("build_popup_maintenance_description"));
        popup.SetupSingleButton(LocalizationManager.Instance.GetLocalizedString("build_popup_try_again_button"), () => {
            popup.DismissViewController();
            popup.Destroy();
            client.Reconnect();
        });
        _wireframe.CurrentViewController.PresentViewController(popup);
    }

    /// <summary>
    /// Title and body are fixed English text, while the button label is localized. Unlike
    /// MaintenanceBreak, the button does not reconnect; it opens Defines.appUrl.
    /// </summary>
    [SuppressMessage("ReSharper", "UseLambdaForDelegate")]
    private void UpdateRequired()
    {
        Logger.Log("AppDelegate: Update Required");
        IGenericPopupViewController popup = _basicVcFactory.CreateGenericPopupViewController();
        popup.Setup("Update is available!", "Please check the 'Updates' tab on the App Store and download it now.");

        popup.SetupSingleButton(LocalizationManager.Instance.GetLocalizedString("build_popup_update_button"), () =>
        {
            popup.DismissViewController();
            popup.Destroy();
            Application.OpenURL(Defines.appUrl);
        });
        _wireframe.CurrentViewController.PresentViewController(popup);
        _analytics.AskedToUpdate();
    }

    /// <summary>
    /// Passes the certificate named in Defines when SSL is on, and builds a plain client otherwise.
    /// </summary>
    private PitayaClient CreatePitayaClient() {
        Logger.Log("Use ssl: " + Defines.useSSL);
        return Defines.useSSL ? new PitayaClient(Defines.certificateName) : new PitayaClient();
    }    
}
