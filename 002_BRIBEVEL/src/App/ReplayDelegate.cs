using System;
using System.Collections.Generic;
using System.Text;
using BRIBEVEL;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;

namespace App
{
    public class ReplayDelegate : MonoBehaviour
    {
        private IGameplayServer _server;
        private GameplayMatchRouter _router;
               
        // Factory
        private GameplayAssetsFactory _gameplayAssetsFactory;
        private GameplayParametersFactory _gameplayParametersFactory;        
        
        private AsyncLoader _asyncLoader;
        
        private CoroutineWrapper _coroutineWrapper;
        
        // AssetBundles
        private IAssetBundleLibrary _assetBundleLibrary;
     
        // From Inspector
        [SerializeField] private DownloadableConfigs _downloadableConfigs;
        [SerializeField] private TourAssetsCollection _tourAssetsCollection;
        [SerializeField] private BagAssetsFactory _bagAssetsFactory;
        [SerializeField] private ItemAssetsCollection _itemAssetsCollection;
        [SerializeField] private EmojiAssetsCollection _emojiAssetsCollection;
        [SerializeField] private GameObject _loadingViewPrefab;
        [SerializeField] private GameObject _genericPopupViewPrefab;
        [SerializeField] private GameObject _shortLivedMessageViewPrefab;
        [SerializeField] private GameObject _friendsNotificationPopup;
        
        private void Awake()
        {   
            _server = new NullGameplayServer();
            
            BRIBEVEL.Modules.LocalizationManager.Instance.Initialize("en-US");

            Application.targetFrameRate = 60;
            _coroutineWrapper = new CoroutineWrapper("ClientCoroutineWrapper");
     
            var configuration = new DebugRuntimeConfiguration();
#if DEBUG_BUILD
            
            var debugmenu = new GameObject("DebugMenu");
            var internalTennisDebugMenu = debugmenu.AddComponent<InternalTennisDebugMenu>();
            internalTennisDebugMenu.InvisibleButton = debugmenu.AddComponent<DebugInvisibleButton>();
            var tennisDebugMenu = new TennisDebugMenu(internalTennisDebugMenu, configuration, _coroutineWrapper);
            tennisDebugMenu.Initialize();
#endif
            
#if UNITY_EDITOR
            var tourInfoHolder = new TourInfoHolder("Tour1", "Tutorial", 0, 0, 0, 0, 0, 0, 0, false);
#endif         
                            
            var analytics = new NullTennisAnalytics();

            var basicVcFactory = new BasicViewControllerFactory(_loadingViewPrefab, _genericPopupViewPrefab, 
                _shortLivedMessageViewPrefab, _friendsNotificationPopup, _coroutineWrapper);

            UI.Framework.RootScene = SceneManager.GetSceneByName("ReplayScene");
            var wireframe = new SceneWireframe(basicVcFactory);
            wireframe.Start(new LoadProgressMap());

            var cacheCollection = new MetagameCacheCollection();
            cacheCollection.PlayerCache = new MetagamePlayerCache(new Player("dev"));
            
            LocalMetagameConfigClient configClient = new LocalMetagameConfigClient(_downloadableConfigs);
            
            InitializeAssetBundles( () =>
            {
                configClient.GetMetagameConfigs(configCollection =>
                {
                    cacheCollection.MockCaches(configCollection, new Player("dev"), new SafeClock(0));
                    

                    var gameplayParameters = _gameplayParametersFactory.CreateCharacterCurveParameters();
                    var localGameMatchFactory =
                        new LocalGameplayMatchFactory(configCollection.ItemsConfig, gameplayParameters);

                    var itemAssetsFactory = new ItemAssetsFactory(_assetBundleLibrary.BundleItemAssets,
                        _itemAssetsCollection, configCollection.ItemsConfig);

                    var tourAssetsFactory = new TourAssetsFactory(_assetBundleLibrary.BundleViewPrefabs,
                        _tourAssetsCollection);
                    
                    var emojiAssetsFactory = new EmojiAssetsFactory(_assetBundleLibrary.BundleEmojiAssets,
                        _emojiAssetsCollection);
                    
                    var metagameClientFactory = new MetagameClientFactory(null, null, null, cacheCollection,
                        configCollection, localGameMatchFactory, _coroutineWrapper, null);

                    var viewControllerFactory = new ViewControllerFactory(new NullAppDelegate(), _asyncLoader,
                        _coroutineWrapper, null,
                        _assetBundleLibrary,
                        _assetBundleLibrary.BundleViewPrefabs, basicVcFactory,
                        wireframe,
                        cacheCollection, configCollection, metagameClientFactory, itemAssetsFactory,
                        tourAssetsFactory, _gameplayAssetsFactory, _gameplayParametersFactory,
                        null, analytics, null, _bagAssetsFactory, _itemAssetsCollection, 
                        _tourAssetsCollection, null, null, null, null, null, null, emojiAssetsFactory, _emojiAssetsCollection);
                    
                    var inputFactory = new GameplayInputFactory(viewControllerFactory, _gameplayAssetsFactory);
                    var runtimeConfigurator = new RuntimeConfigurator(inputFactory, configuration);
                    
                    var file = System.IO.File.ReadAllBytes(Application.streamingAssetsPath + "/aaefe263-c573-43fe-a4aa-6990ca750c6b.tcr");
                    var replay = ReplaySerializer.Parse(file, null);
                    
                    MatchmakingData matchmakingData = localGameMatchFactory.CreateMatchmakingData(replay.MatchData);
                    
                    MatchData matchData = MatchDataFactory.CreateMatchData(
                                            matchmakingData,
                                            replay.MatchData.GameIds(),
                                            replay.MatchData.seed);
                    
                    var loopback = new Loopback();
                    var localNetworkConnectionPool = new LocalNetworkConnectionPool(loopback, _coroutineWrapper);
                    var localGameplayServer = new LocalGameplayServer(loopback, localNetworkConnectionPool, _coroutineWrapper);

                    var localGameClient = new LocalGameClient(loopback, _coroutineWrapper);

                    var client = new GameplayClient("", "", 0, localGameClient);
                    
                    loopback.SetupLoopback(localGameplayServer, localNetworkConnectionPool);
                    
                    var replayRequestHandler = new ReplayRequestHandler();
                    var externalRequestHandler = new ExternalRequestHandler(replayRequestHandler);
                    
                    var matchFactory = new MatchFactory(_asyncLoader, externalRequestHandler,  viewControllerFactory, itemAssetsFactory, 
                        _gameplayAssetsFactory, _gameplayParametersFactory,
                        analytics, cacheCollection.PlayerCache, cacheCollection.TutorialCache, cacheCollection.OneTimeOfferCache, cacheCollection.BagCache,
                        configCollection, _tourAssetsCollection, runtimeConfigurator,
                        cacheCollection.PlayerShopCache, _coroutineWrapper, null, null, null, null, emojiAssetsFactory, _emojiAssetsCollection);

                    var router = new LocalGameplayMatchRouter(localGameplayServer);
                    var mapState = new GameplayMatchMapState();
                    
                    var matchServer = new GameplayMatchServer(matchData, new Dictionary<string, string>(), router, "",
                        mapState,0 );       
                    matchServer.Gameplay = matchFactory.CreateReplayServerMatch(matchData, replay.Inputs, matchServer);
                    
                    router.Setup(matchServer);
                    
                    client.ConnectAsSpectator(() =>
                    {
                        Logger.Log("BeforeJoin");
                    }, (PrepareMatchMessage message) =>
                    {
                        Logger.Log("Prepare");

                        var sceneLoader = new SceneLoader(_tourAssetsCollection.GetTourAssetsById(replay.MatchData.tourId).sceneName);
                          sceneLoader.Load((Scene scene) =>
                          {
                              wireframe.SetActiveScene(scene);
                              var controller = matchFactory.CreateReplayClientMatch(replay.MatchData.profiles[0].playerId, matchData, client, wireframe, () =>
                              {
                                          
                              });
                              wireframe.PresentViewController(controller);
                              wireframe.DismissLoading("metagame");
                              wireframe.DismissLoading("starting");
                              wireframe.DismissLoading("main_menu_or_rejoin_match");
                              matchServer.ForceStart();
                          }, LoadSceneMode.Additive);     
                        }, (GameplayErrorMessage message) =>
                        {
                        });
                });
            });
        }
        
        private void Update()
        {
            _server.Update();
        }
        
        private void InitializeAssetBundles(Action completion)
        {
            _asyncLoader = new AsyncLoader();
            
            Action finish = () =>
            {
                _gameplayAssetsFactory =
                    new GameplayAssetsFactory(_assetBundleLibrary.BundleTennisCourtPrefabs, _assetBundleLibrary.BundleGameplayPrefabs);
                _gameplayParametersFactory = new GameplayParametersFactory(_assetBundleLibrary.BundleGameplayParameters);
                completion();
            };
            
            _assetBundleLibrary = AssetBundleLibrary.getInstance(_asyncLoader);
            _assetBundleLibrary.LoadEssentials(finish);
        }
        
        private readonly StringBuilder log = new StringBuilder("App/Server Start\n\n\n");
    }
}
