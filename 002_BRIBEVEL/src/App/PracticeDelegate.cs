/*
 * Starts a standalone practice scene with no server connection. Awake sets up the debug menu and
 * loading wireframe and parses a player record, then waits for the essential asset bundles and the
 * metagame configs. In the config callback it builds the caches by hand, applies the parsed
 * record, builds the asset, metagame-client, view-controller and match factories, and presents a
 * practice time trial from PracticeFactory. The gameplay factories live in fields that only the
 * bundle callback sets, so they are usable only inside that callback chain.
 */
using System;
using System.Text;
using CIE.Metagame.Client;
using BRIBEVEL;
using BRIBEVEL.Core;
using UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using SimpleJson;
using static UI.Framework;
using UnityEngine.Assertions;

namespace App
{
	public class PracticeDelegate : MonoBehaviour
{
        /// <summary>
        /// Assigned only inside the InitializeAssetBundles completion, so null until the essential
        /// bundles have loaded.
        /// </summary>
        private GameplayAssetsFactory _gameplayAssetsFactory;
        private GameplayParametersFactory _gameplayParametersFactory;
        private CoroutineWrapper _coroutineWrapper;
        private AsyncLoader _asyncLoader;
        private IAssetBundleLibrary _assetBundleLibrary;

        /// <summary>
        /// Config source handed to LocalMetagameConfigClient, which delivers the configs to a
        /// callback.
        /// </summary>
        [SerializeField] private DownloadableConfigs _downloadableConfigs;
        [SerializeField] private TourAssetsCollection _tourAssetsCollection;
        [SerializeField] private BagAssetsFactory _bagAssetsFactory;
        [SerializeField] private ItemAssetsCollection _itemAssetsCollection;
        [SerializeField] private EmojiAssetsCollection _emojiAssetsCollection;
        // View prefabs
        [SerializeField] private GameObject _loadingViewPrefab;
        [SerializeField] private GameObject _genericPopupViewPrefab;
        [SerializeField] private GameObject _shortLivedMessageViewPrefab;
        [SerializeField] private GameObject _friendsNotificationPopup;

        private StringBuilder log = new StringBuilder("App/Practice Start\n\n\n");

        void Awake()
        {
            Application.targetFrameRate = 60;

            _coroutineWrapper = new CoroutineWrapper("ClientCoroutineWrapper");

            // The same debugConfiguration instance goes to the debug menu and to
            // RuntimeConfigurator, so both read one set of settings.
            var debugConfiguration = new DebugRuntimeConfiguration();

            var debugMenuObject = new GameObject("DebugMenu");

            // The invisible trigger button is attached to the same GameObject and wired into the
            // menu before TennisDebugMenu wraps it and Initialize runs.
            var tennisDebugMenu = debugMenuObject.AddComponent<InternalTennisDebugMenu>();
            tennisDebugMenu.InvisibleButton = debugMenuObject.AddComponent<DebugInvisibleButton>();

            var debugMenu = new TennisDebugMenu( tennisDebugMenu, debugConfiguration, _coroutineWrapper);

            debugMenu.Initialize();

            var analytics = new NullTennisAnalytics();

            BasicViewControllerFactory basicVcFactory = new BasicViewControllerFactory(_loadingViewPrefab, _genericPopupViewPrefab, _shortLivedMessageViewPrefab, _friendsNotificationPopup, _coroutineWrapper);
            // Unity's GetSceneByName finds only scenes that are already loaded, so this depends on
            // PracticeScene being loaded when Awake runs.
            RootScene               = SceneManager.GetSceneByName("PracticeScene");

            // Start is given a fresh LoadProgressMap before any loading view is presented.
            SceneWireframe wireframe = new SceneWireframe(basicVcFactory);
            wireframe.Start(new LoadProgressMap());

            // The player record is parsed once here but applied only after the caches exist; the
            // as cast yields null if the parsed result is not a JsonObject.
            JsonObject fakeTennisMetagameResponse = SimpleJson.SimpleJson.DeserializeObject("{\"publicId\":\"00000000-0000-0000-0000-000000000002\",\"accessToken\":\"ACCESS_TOKEN_PLACEHOLDER\",\"name\":\"guest00000\",\"bannedUntil\":\"0001-01-01T00:00:00Z\",\"softCurrency\":1000,\"hardCurrency\":0,\"trophies\":0,\"numberOfWins\":0,\"numberOfLosses\":0,\"locale\":\"\",\"tutorials\":{},\"accounts\":{},\"lastLogin\":\"2018-11-26T12:06:56.486397Z\",\"createdAt\":\"2018-11-26T12:06:56.486397Z\",\"updatedAt\":\"2018-11-26T12:06:56.486397Z\",\"tours\":{\"tour_1\":0},\"chests\":{\"victoryChests\":[{\"isNew\":false,\"Active\":false,\"tour\":\"Tour1\",\"tours\":{},\"unavailableUntil\":\"2018-11-26T12:06:56Z\"},{\"isNew\":false,\"Active\":false,\"tour\":\"Tour1\",\"tours\":{},\"unavailableUntil\":\"2018-11-26T20:06:56Z\"}],\"matchChests\":[{\"isNew\":false,\"occupied\":false,\"tutorialId\":\"\",\"tutorialStep\":0,\"tour\":\"\",\"subType\":\"\",\"lockedUntil\":\"0001-01-01T00:00:00Z\"},{\"isNew\":false,\"occupied\":false,\"tutorialId\":\"\",\"tutorialStep\":0,\"tour\":\"\",\"subType\":\"\",\"lockedUntil\":\"0001-01-01T00:00:00Z\"},{\"isNew\":false,\"occupied\":false,\"tutorialId\":\"\",\"tutorialStep\":0,\"tour\":\"\",\"subType\":\"\",\"lockedUntil\":\"0001-01-01T00:00:00Z\"},{\"isNew\":false,\"occupied\":false,\"tutorialId\":\"\",\"tutorialStep\":0,\"tour\":\"\",\"subType\":\"\",\"lockedUntil\":\"0001-01-01T00:00:00Z\"}],\"freeChests\":[{\"isNew\":false,\"tour\":\"Tour1\",\"unavailableUntil\":\"2018-11-26T12:06:56Z\"},{\"isNew\":false,\"tour\":\"Tour1\",\"unavailableUntil\":\"2018-11-26T16:06:56Z\"}],\"pendingChests\":[]},\"inventory\":{\"decks\":[{\"position\":0,\"equipped\":true,\"character\":\"33cdfa58-11a7-472b-a409-c3ce53375b7c\",\"racquet\":\"1d15278b-5da0-4a3c-b7a2-9cf44a65af43\",\"shoe\":\"291dfd81-73e7-4a1a-964a-3c664fb196da\",\"grip\":\"37f7510d-42fc-473c-b90d-60f4cf59480b\",\"string\":\"53172691-7421-4652-81ea-b91be4bd8fe5\",\"coach\":\"00000000-0000-0000-0000-000000000000\",\"trainer\":\"00000000-0000-0000-0000-000000000000\",\"exercise\":\"00000000-0000-0000-0000-000000000000\"}],\"items\":{\"33cdfa58-11a7-472b-a409-c3ce53375b7c\":{\"id\":\"33cdfa58-11a7-472b-a409-c3ce53375b7c\",\"quantity\":1,\"level\":0,\"equipped\":true,\"new\":false},\"1d15278b-5da0-4a3c-b7a2-9cf44a65af43\":{\"id\":\"1d15278b-5da0-4a3c-b7a2-9cf44a65af43\",\"quantity\":1,\"level\":0,\"equipped\":true,\"new\":false},\"291dfd81-73e7-4a1a-964a-3c664fb196da\":{\"id\":\"291dfd81-73e7-4a1a-964a-3c664fb196da\",\"quantity\":1,\"level\":0,\"equipped\":true,\"new\":false},\"37f7510d-42fc-473c-b90d-60f4cf59480b\":{\"id\":\"37f7510d-42fc-473c-b90d-60f4cf59480b\",\"quantity\":1,\"level\":0,\"equipped\":true,\"new\":false},\"53172691-7421-4652-81ea-b91be4bd8fe5\":{\"id\":\"53172691-7421-4652-81ea-b91be4bd8fe5\",\"quantity\":1,\"level\":0,\"equipped\":true,\"new\":false}}}}") as SimpleJson.JsonObject;

            var localMetagameConfigClient  = new LocalMetagameConfigClient(_downloadableConfigs);

            // Setup waits for the essential bundles, then for the configs, because the gameplay
            // factories and configCollection exist only from those callbacks on.
            InitializeAssetBundles(() => {

                localMetagameConfigClient.GetMetagameConfigs(async (configCollection) => {

                    // Mock caches
                    MetagameCacheCollection cacheCollection = new MetagameCacheCollection();

                    // Caches are set one at a time, in order: PlayerCache must exist before
                    // BattleRequestsCache reads its PublicId, and these caches are in place before
                    // UpdatePlayerCache applies the parsed record.
                    cacheCollection.PlayerInventoryCache = new PlayerInventoryCache(configCollection.ItemsConfig);
                    cacheCollection.PlayerCache = new MetagamePlayerCache(new Player("dev"));
                    cacheCollection.BagCache = new MetagameBagCache(configCollection.BagsConfig, null);
                    cacheCollection.TutorialCache = new PlayerTutorialCache();
                    cacheCollection.OneTimeOfferCache = new MetagameOneTimeOfferCache(null);
                    cacheCollection.LeagueCache = new MetagamePlayerLeagueCache(configCollection.LeaguesConfig, null);
                    // PublicId is read here from the dev Player, before the parsed record is
                    // applied on the next step.
                    cacheCollection.BattleRequestsCache = new MetagameBattlesRequestCache(cacheCollection.PlayerCache.PublicId);

                    // The parsed record is applied to the caches built just above.
                    cacheCollection.UpdatePlayerCache(fakeTennisMetagameResponse);

                    // Asset Factories
                    ItemAssetsFactory itemAssetsFactory = new ItemAssetsFactory(_assetBundleLibrary.BundleItemAssets, _itemAssetsCollection, configCollection.ItemsConfig);
                    TourAssetsFactory tourAssetsFactory = new TourAssetsFactory( _assetBundleLibrary.BundleViewPrefabs,_tourAssetsCollection);
      
                    // Creates gameplay match factory
                    CharacterCurveParameters characterCurveParameters = _gameplayParametersFactory.CreateCharacterCurveParameters();
                    // This factory is shared by the metagame client factory and PracticeFactory,
                    // with curves from the bundle-loaded parameters factory.
                    LocalGameplayMatchFactory localGameplayMatchFactory = new LocalGameplayMatchFactory(configCollection.ItemsConfig,characterCurveParameters);

                    // Create metagame client factory
                    MetagameClientFactory metagameClientFactory = new MetagameClientFactory(null, null, null,cacheCollection, configCollection, localGameplayMatchFactory,_coroutineWrapper,null);

                    // View controller factory
                    ViewControllerFactory vcFactory = new ViewControllerFactory( new NullAppDelegate(), _asyncLoader, _coroutineWrapper, null,_assetBundleLibrary, _assetBundleLibrary.BundleViewPrefabs, basicVcFactory, wireframe, cacheCollection, configCollection,
                        metagameClientFactory, itemAssetsFactory, tourAssetsFactory, _gameplayAssetsFactory, _gameplayParametersFactory, null, analytics, null,_bagAssetsFactory, _itemAssetsCollection, _tourAssetsCollection, null, null, null, null, null, null, null, null
                    );
                    
                    // RuntimeConfigurator needs gameplayInputFactory, which needs vcFactory, so
                    // vcFactory and metagameClientFactory are built first and receive the
                    // configurator afterwards through SetRuntimeConfig.
                    GameplayInputFactory gameplayInputFactory = new GameplayInputFactory(vcFactory, _gameplayAssetsFactory);

                    // Creates debug menu
                    debugMenu.SetupClients(metagameClientFactory.CreateMetagameCheatsClient());

                    // MatchFactory is built after this point, so it receives the configurator
                    // through its constructor.
                    RuntimeConfigurator runtimeConfigurator = new RuntimeConfigurator(gameplayInputFactory, debugConfiguration);

                    metagameClientFactory.SetRuntimeConfig(runtimeConfigurator);
                    vcFactory.SetRuntimeConfig(runtimeConfigurator);
                    _gameplayAssetsFactory.SetRuntimeConfig(runtimeConfigurator);

                    // Create gameplay factory with both vcFactory, metagame client and cache
                    MatchFactory matchFactory = new MatchFactory(_asyncLoader, new ExternalRequestHandler(new NullReplayRequestHandler()), vcFactory, itemAssetsFactory, _gameplayAssetsFactory, _gameplayParametersFactory,
                        analytics,    cacheCollection.PlayerCache, cacheCollection.TutorialCache,cacheCollection.OneTimeOfferCache, cacheCollection.BagCache, configCollection,_tourAssetsCollection, runtimeConfigurator, cacheCollection.PlayerShopCache, _coroutineWrapper,null,null,null,null,null,null
                    );

                    // Scene wireframe
                    wireframe.PresentLoadingView("loading");
                    // 'loading' is presented before 'starting' and 'metagame' are dismissed, so a
                    // loading view is up while the practice view is created.
                    wireframe.DismissLoading ("starting");
                    wireframe.DismissLoading ("metagame");

                    // present practice time trial
                    PracticeFactory practiceFactory = new PracticeFactory(cacheCollection.PlayerCache,cacheCollection.PlayerInventoryCache, localGameplayMatchFactory, matchFactory, metagameClientFactory.CreateTutorialClient());
                    // The time trial is created against this wireframe with an empty completion
                    // callback, then presented.
                    var sceneViewController = practiceFactory.CreatePracticeTimeTrial(wireframe,() => {});
                        wireframe.PresentViewController(sceneViewController);

                });

            });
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
