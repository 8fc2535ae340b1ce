/*
 * Starts a standalone online match scene. Awake sets up the debug menu, loading wireframe and
 * config client, then waits for the essential asset bundles and the metagame configs before
 * building the caches, asset factories, metagame and view-controller factories and a local
 * gameplay server. A local matchmaking client then requests a match; its client connects, the
 * gameplay scene loads additively, and the online match view is presented. Fields carry state
 * between InitializeAssetBundles, its callback and Update: the gameplay factories are set only in
 * the bundle callback, and _server is pumped every frame.
 */
using System;
using CIE.Metagame.Client;
using CIE.MyPortal.Client;
using MoreLinq;
using SimpleJson;
using BRIBEVEL;
using BRIBEVEL.Core;
using BRIBEVEL.Modules;
using FastTouch.FastTouch.Matches.Handlers;
using UI;
using UnityEngine;
using static UI.Framework;
using UnityEngine.SceneManagement;

using UnityEngine.Assertions.Must;

namespace App
{
    public class OnlineDelegate : MonoBehaviour
    {
        /// <summary>
        /// Awake sets this to a NullGameplayServer, so Update has an object to call every frame
        /// until the bundle callback replaces it with the real GameplayServer; without it, Update
        /// would throw a NullReferenceException until then.
        /// </summary>
        private IGameplayServer _server;
        private GameplayMatchMapState _mapState;
        private GameplayMatchRouter _router;
        /// <summary>
        /// These two are assigned only inside the InitializeAssetBundles completion, so they stay
        /// null until the essential bundles have loaded and may be read only in or after that
        /// callback.
        /// </summary>
        private GameplayAssetsFactory _gameplayAssetsFactory;
        private GameplayParametersFactory _gameplayParametersFactory;
        private AsyncLoader _asyncLoader;
        private CoroutineWrapper _coroutineWrapper;
        private IAssetBundleLibrary _assetBundleLibrary;

        [SerializeField] private DownloadableConfigs _downloadableConfigs;
        [SerializeField] private TourAssetsCollection _tourAssetsCollection;
        [SerializeField] private BagAssetsFactory _bagAssetsFactory;
        [SerializeField] private ItemAssetsCollection _itemAssetsCollection;

        // View prefabs
        [SerializeField] private GameObject _loadingViewPrefab;
        [SerializeField] private GameObject _genericPopupViewPrefab;
        [SerializeField] private GameObject _shortLivedMessageViewPrefab;
        [SerializeField] private GameObject _friendsNotificationPopup;
        [SerializeField] private EmojiAssetsCollection _emojiAssetsCollection;


        // Actions
        [SerializeField] private string _sceneName;

        void Awake()
        {
            _server = new NullGameplayServer();

            LocalizationManager.Instance.Initialize();
            Application.targetFrameRate = 60;

            _coroutineWrapper = new CoroutineWrapper("ClientCoroutineWrapper");

            // The same debugConfiguration instance goes to the debug menu here and to
            // RuntimeConfigurator later, so both read one set of settings.
            var debugConfiguration = new DebugRuntimeConfiguration();

            // One GameObject hosts the debug menu and its invisible trigger button; the button is
            // wired into the menu before TennisDebugMenu wraps it and Initialize runs.
            var debugMenuObject = new GameObject("DebugMenu");

            var tennisDebugMenu = debugMenuObject.AddComponent<InternalTennisDebugMenu>();
            tennisDebugMenu.InvisibleButton = debugMenuObject.AddComponent<DebugInvisibleButton>();

            var debugMenu = new TennisDebugMenu( tennisDebugMenu, debugConfiguration, _coroutineWrapper);

            debugMenu.Initialize();

            // Only TourId is read from this holder, as the tour argument to RequestMatch.
            TourInfoHolder fakeTour = new TourInfoHolder("Tour1", "Tutorial", 0, 0, 0, 0, 0, 0, 0, false);

            // Each value is used twice: both are saved into the dev Player, then publicId goes to
            // CreateOnlineSceneMatch and accessToken to client.Connect, so a change to either has
            // to be made at both uses.
            var publicId = "26833054-04cf-4c1d-8d8d-673fcf285eaa";
            var accessToken = "ACCESS_TOKEN_PLACEHOLDER";

            var analytics = new NullTennisAnalytics();

            BasicViewControllerFactory basicVcFactory = new BasicViewControllerFactory(_loadingViewPrefab, _genericPopupViewPrefab, _shortLivedMessageViewPrefab, _friendsNotificationPopup, _coroutineWrapper);
            
            // Unity's GetSceneByName finds only scenes that are already loaded, so this depends on
            // OnlineScene being loaded when Awake runs.
            RootScene = SceneManager.GetSceneByName("OnlineScene");

            SceneWireframe wireframe = new SceneWireframe(basicVcFactory);
            wireframe.Start(new LoadProgressMap());

            // Created empty here and filled later by MockCaches, once the configs have arrived.
            MetagameCacheCollection cacheCollection = new MetagameCacheCollection();

            var localMetagameConfigClient = new LocalMetagameConfigClient(_downloadableConfigs);

            // The rest of the setup waits for two callbacks in turn, the essential bundles and
            // then the metagame configs, because the gameplay factories and configCollection exist
            // only from those points on.
            InitializeAssetBundles(() => {

                localMetagameConfigClient.GetMetagameConfigs((configCollection) => {

                    // Load cache for gameplay
                    var player = new Player("dev");
                    player.Save(accessToken, publicId);
                    // MockCaches fills the collection from the configs and the player saved above,
                    // with a SafeClock started at 0.
                    cacheCollection.MockCaches(configCollection, player, new SafeClock(0));

                    // Asset Factories
                    ItemAssetsFactory itemAssetsFactory = new ItemAssetsFactory(_assetBundleLibrary.BundleItemAssets, _itemAssetsCollection, configCollection.ItemsConfig);
                    TourAssetsFactory tourAssetsFactory = new TourAssetsFactory( _assetBundleLibrary.BundleViewPrefabs,_tourAssetsCollection);
                    EmojiAssetsFactory emojiAssetsFactory = new EmojiAssetsFactory(_assetBundleLibrary.BundleEmojiAssets, _emojiAssetsCollection);

                    // Creates gameplay match factory
                    CharacterCurveParameters characterCurveParameters = _gameplayParametersFactory.CreateCharacterCurveParameters();
                    // characterCurveParameters also feeds ServerMatchmakingDataFactory below, so
                    // the local match factory and the local server build match data from the same
                    // curves.
                    LocalGameplayMatchFactory localGameplayMatchFactory = new LocalGameplayMatchFactory(configCollection.ItemsConfig,characterCurveParameters);

                    // Create Metagame client for gameplay
                    MetagameClient metagameClient = new MetagameClient(Defines.metagameUrl, Defines.metagamePort, new Pitaya.PitayaClient());
                    // The queue wraps the same MetagameClient instance that is also passed
                    // directly.
                    MetagameClientFactory metagameClientFactory = new MetagameClientFactory(metagameClient, new MetagameClientQueue(metagameClient), null, cacheCollection, configCollection, localGameplayMatchFactory, _coroutineWrapper, null);

                    // View controller factory
                    ViewControllerFactory vcFactory = new ViewControllerFactory( new NullAppDelegate(), _asyncLoader, _coroutineWrapper, null, _assetBundleLibrary, _assetBundleLibrary.BundleViewPrefabs, basicVcFactory, wireframe, cacheCollection, configCollection,
                        metagameClientFactory, itemAssetsFactory, tourAssetsFactory, _gameplayAssetsFactory, _gameplayParametersFactory, null, analytics,null,_bagAssetsFactory,_itemAssetsCollection,_tourAssetsCollection, null, null, null, null, null, null, emojiAssetsFactory, _emojiAssetsCollection
                    );

                    GameplayInputFactory gameplayInputFactory = new GameplayInputFactory(vcFactory, _gameplayAssetsFactory);

                    // Creates debug menu
                    debugMenu.SetupClients(metagameClientFactory.CreateMetagameCheatsClient());

                    // RuntimeConfigurator needs gameplayInputFactory, which needs vcFactory, so
                    // vcFactory and metagameClientFactory are built first and get the configurator
                    // afterwards through SetRuntimeConfig; MatchFactory comes after and takes it
                    // through its constructor.
                    RuntimeConfigurator runtimeConfigurator = new RuntimeConfigurator(gameplayInputFactory, debugConfiguration);

                    metagameClientFactory.SetRuntimeConfig(runtimeConfigurator);
                    vcFactory.SetRuntimeConfig(runtimeConfigurator);
                    _gameplayAssetsFactory.SetRuntimeConfig(runtimeConfigurator);

                    // Create gameplay factory with both vcFactory, metagame client and cache
                    MatchFactory matchFactory = new MatchFactory(_asyncLoader, null, vcFactory, itemAssetsFactory, _gameplayAssetsFactory, _gameplayParametersFactory,
                        analytics,    cacheCollection.PlayerCache, cacheCollection.TutorialCache,cacheCollection.OneTimeOfferCache,cacheCollection.BagCache ,configCollection,_tourAssetsCollection, runtimeConfigurator, cacheCollection.PlayerShopCache, _coroutineWrapper, new Rating(cacheCollection.PlayerCache, vcFactory, analytics),null,metagameClientFactory.CreateMetagameShopClient(),metagameClientFactory.CreateMetagameLeaguesClient(), emojiAssetsFactory, _emojiAssetsCollection
                    );

                    Server server = new Server(_coroutineWrapper);
                    // The wrapped Server becomes the IGameplayServer that Update pumps each frame,
                    // listening on ServerDefines.listenPort.
                    _server = new GameplayServer(server);
                    _server.Initialize(ServerDefines.listenPort);
                    IServerMatchEndHandlerFactory matchEndHandlerFactory = new OnboardMatchEndHandlerFactory(cacheCollection.PlayerCache);
                    LocalGameplayMatchHandlerClient gameplayHandlerClient = new LocalGameplayMatchHandlerClient(new ServerMatchmakingDataFactory(configCollection.ItemsConfig, characterCurveParameters));

                    _mapState = new GameplayMatchMapState();
                    // The router is given the same map state and server kept in fields, plus the
                    // handler client, match factory and end-handler factory built above.
                    _router = new GameplayMatchRouter(SceneManager.GetSceneByName("OnlineScene"), _mapState, _server, gameplayHandlerClient, matchFactory, matchEndHandlerFactory, "");


                    LocalMatchmakingClient localMatchmakingClient = new LocalMatchmakingClient(metagameClientFactory, gameplayHandlerClient, localGameplayMatchFactory, _coroutineWrapper);
                    // The callback receives the matchmaking data and the client to connect with;
                    // the match it builds combines that data with the connection message.
                    localMatchmakingClient.RequestMatch((matchmakingData, client) =>
                        {
                            // Connects to the server
                            client.Connect(accessToken, () => { }, (message) => {
                                // The 'loading' entry is shown before 'starting' and 'metagame'
                                // are dismissed, so a loading view stays up while the gameplay
                                // scene loads; 'loading' itself is dismissed only after the match
                                // view is presented.
                                wireframe.PresentLoadingView("loading");
                                    wireframe.DismissLoading ("starting");
                                    wireframe.DismissLoading ("metagame");

                                    // load tennis client
                                    SceneLoader sceneLoader = new SceneLoader(_sceneName);
                                    // Additive mode keeps OnlineScene loaded alongside the
                                    // gameplay scene, and the wireframe is then pointed at the
                                    // newly loaded scene.
                                    sceneLoader.Load(scene => {
                                            wireframe.SetActiveScene(scene);

                                            // Starts an online gameplay match with matchmaking data
                                            MatchData endPoint = MatchDataFactory.CreateMatchData(matchmakingData, message.GameIds, message.Seed);
                                            var sceneViewController =  matchFactory.CreateOnlineSceneMatch(publicId, endPoint, client, wireframe, () => {});
                                            wireframe.PresentViewController(sceneViewController);


                                            wireframe.DismissLoading("loading");

                                            // after starting the match and dismissing the loading, notify the server we are ready
                                            client.SendReadyForMatch();
                                        }
                                        ,LoadSceneMode.Additive);
                                }, null);
                            
                        }, null, null, fakeTour.TourId, false);
                });
            });
        }

        /// <summary>
        /// Until the bundle callback swaps in GameplayServer, this reaches only the
        /// NullGameplayServer.
        /// </summary>
        void Update()
        {
            _server.Update();
        }

        /// <summary>
        /// The AsyncLoader is created first because getInstance takes it. LoadEssentials then calls
        /// onBundleCompletion, which builds both gameplay factories from the loaded bundles before
        /// invoking completion, so Awake's callback can use them.
        /// </summary>
        private void InitializeAssetBundles(Action completion)
        {
            _asyncLoader = new AsyncLoader();

            Action onBundleCompletion = () =>
            {
                _gameplayAssetsFactory = new GameplayAssetsFactory( _assetBundleLibrary.BundleTennisCourtPrefabs,_assetBundleLibrary.BundleGameplayPrefabs);
                _gameplayParametersFactory = new GameplayParametersFactory( _assetBundleLibrary.BundleGameplayParameters);

                completion.Invoke();
            };

            _assetBundleLibrary = AssetBundleLibrary.getInstance(_asyncLoader);
            _assetBundleLibrary.LoadEssentials(onBundleCompletion);
        }


    }
}
