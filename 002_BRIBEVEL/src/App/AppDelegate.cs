using System;
using System.Collections;
using System.Text;

using CIE.Metagame.Client;
using Facebook.Unity;
using Fabric.Crashlytics;
using Google.Protobuf;
using MoreLinq;

using SimpleJson;
using BRIBEVEL;
using BRIBEVEL.Core;
using BRIBEVEL.Modules;
using UI;
using UnityEngine;

using UnityEngine.SceneManagement;

#if UNITY_IOS
using UnityEngine.iOS;
#endif

namespace App
{
    public class AppDelegate : MonoBehaviour, IAppDelegate
    {
        // View prefabs
        [SerializeField] private GameObject _loadingViewPrefab;
        [SerializeField] private GameObject _genericPopupViewPrefab;
        [SerializeField] private GameObject _shortLivedMessageViewPrefab;
        [SerializeField] private GameObject _friendsNotificationPopup;

        private BasicViewControllerFactory _basicVcFactory;
        private GameplayAssetsFactory _gameplayAssetsFactory;
        private GameplayParametersFactory _gameplayParametersFactory;
        
        private IRuntimeConfiguration _configuration;
        private GameInitializer _initializer;
        private CoroutineWrapper _coroutineWrapper;
        private AsyncLoader _asyncLoader;
        private ITennisDebugMenu _debugMenu;
        [SerializeField] private DebugInvisibleButton _invisibleButton;

        private StringBuilder log = new StringBuilder("App Start\n\n\n");

        private ExternalRequestHandler _externalRequestHandler;
        private IAssetBundleLibrary _assetBundleLibrary;
        [SerializeField] private DownloadableConfigs _downloadableConfigs;
        [SerializeField] private TourAssetsCollection _tourAssetsCollection;
        [SerializeField] private BagAssetsFactory _bagAssetsFactory;
        [SerializeField] private ItemAssetsCollection _itemAssetsCollection;
        [SerializeField] private EmojiAssetsCollection _emojiAssetsCollection;
        [SerializeField] private ShopCoinsFactory _shopCoinsFactory;
        [SerializeField] private ShopGemsFactory _shopGemsFactory;
        [SerializeField] private ShopBagsFactory _shopBagsFactory;
        [SerializeField] private ShopConsumablesFactory _shopConsumablesFactory;
        [SerializeField] private GemsPromotionFactory _gemsPromotionFactory;



        // Use this for initialization
        void Awake()
        {
            Input.multiTouchEnabled = false;

            _coroutineWrapper = new CoroutineWrapper("ClientCoroutineWrapper");

            Application.targetFrameRate = 60;

            InitializeRemoteAssetsClient();
            InitializeProviders();
            InitializeLocalization();

            _externalRequestHandler = new ExternalRequestHandler(new ReplayRequestHandler());

            var deepLinkFactory = new DeepLinkHandlerFactory();
            deepLinkFactory.CreateDeepLinkHandler().DeepLinkInit();
            
            TennisRemoteConfig.Init();

            Pitaya.PitayaClient.SetLogLevel(Pitaya.PitayaLogLevel.Error);

            _invisibleButton.gameObject.SetActive(false);

            _debugMenu = new NullTennisDebugMenu();

            _configuration = new ReleaseRuntimeConfiguration(TennisRemoteConfig.Config);

            var startupBarrier = new TaskBarrier();
            startupBarrier.DestroyCompletionAfterExecution();
            startupBarrier.AddTask("startup_localization");

            startupBarrier.AddCompletion(() => {
                StartGame();
            });

            StartCoroutine(LoadStartupLanguage(() => {
                startupBarrier.TaskDone("startup_localization");
            }));
        }

        private void OnDestroy()
        {
            RemoteAssetsClient.Instance.Terminate();

            Logger.Log("AppDelegate destroyed");

            if (_initializer != null) {
              _initializer.Destroy();
            }
        }

        public void OnApplicationFocus(bool focus)
        {
            if (focus)
            {
                Logger.Log("AppDelegate Focus");
            }
            else
            {
                Logger.Log("AppDelegate Lose Focus");
            }

            if (_initializer != null)
            {
                _initializer.OnApplicationFocus(focus);
            }
        }

        public void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                Logger.Log("AppDelegate Pause");
                MatchCounter.GetInstance().InvalidateCount();
            }
            else
            {
                Logger.Log("AppDelegate Resume");
                
            }

            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            
            if (_initializer != null) {
                _initializer.OnApplicationPause(pause);
            }
        }

        public BasicViewControllerFactory GetBasicVcFactory()
        {
            return _basicVcFactory;
        }

        private void StartGame()
        {
            InitializationProgress initProgress = new InitializationProgress();
            initProgress.taskBarrier = new TaskBarrier();
            initProgress.taskBarrier.DestroyCompletionAfterExecution();
            initProgress.progressMap = new LoadProgressMap();

            initProgress.taskBarrier.AddTask("asset_bundles");

            _basicVcFactory = new BasicViewControllerFactory(_loadingViewPrefab, _genericPopupViewPrefab, _shortLivedMessageViewPrefab, _friendsNotificationPopup, _coroutineWrapper);

            _asyncLoader = new AsyncLoader();

            _initializer = new GameInitializer(this,_configuration,_basicVcFactory,_gameplayAssetsFactory,_gameplayParametersFactory,_assetBundleLibrary,_tourAssetsCollection, _bagAssetsFactory,_shopCoinsFactory,_shopBagsFactory, _shopGemsFactory, _shopConsumablesFactory,_gemsPromotionFactory, _itemAssetsCollection, _emojiAssetsCollection,_downloadableConfigs,_coroutineWrapper,_externalRequestHandler,_asyncLoader,_debugMenu);

            InitializeAssetBundles(() => {

                _initializer.SetAssetBundleLibrary(_assetBundleLibrary);
                _initializer.SetGameplayParameterFactory(_gameplayParametersFactory);
                _initializer.SetGameplayAssetsFactory(_gameplayAssetsFactory);
                
                initProgress.taskBarrier.TaskDone("asset_bundles");
            });

            // Ensures that the waiting Pop-up is not present when the game loads
            PlayerPrefs.SetInt("waitingForIAPResponse", 0);

            // Mute audio if needed
            if (!new TennisAppPreferences().GetSfxEnabled()) AudioListener.pause = true;

            _initializer.Initialize(initProgress);

            TennisRemoteConfig.Downloaded += () =>
            {
                Logger.Log("TennisRemoteConfig.Downloaded");
                initProgress.taskBarrier.TaskDone("remote_config");

                OnRemoteConfigDownloaded();
            };
        }

        public void RestartGame()
        {
            InitializationProgress initProgress = new InitializationProgress();
            initProgress.taskBarrier = new TaskBarrier();
            initProgress.taskBarrier.DestroyCompletionAfterExecution();
            initProgress.progressMap = new LoadProgressMap();

            _initializer.Destroy();
            _initializer = new GameInitializer(this,_configuration,_basicVcFactory,_gameplayAssetsFactory,_gameplayParametersFactory,_assetBundleLibrary,_tourAssetsCollection, _bagAssetsFactory,_shopCoinsFactory,_shopBagsFactory, _shopGemsFactory,  _shopConsumablesFactory,_gemsPromotionFactory, _itemAssetsCollection, _emojiAssetsCollection,_downloadableConfigs,_coroutineWrapper,_externalRequestHandler,_asyncLoader,_debugMenu);

            _initializer.Initialize(initProgress);

        }

        private ILoadProgress InitializeAssetBundles(Action completion)
        {
            Action onBundleCompletion = () =>
            {
                _gameplayAssetsFactory = new GameplayAssetsFactory( _assetBundleLibrary.BundleTennisCourtPrefabs,_assetBundleLibrary.BundleGameplayPrefabs);
                _gameplayParametersFactory = new GameplayParametersFactory( _assetBundleLibrary.BundleGameplayParameters);

                completion.Invoke();
            };

            _assetBundleLibrary = AssetBundleLibrary.getInstance(_asyncLoader);

            return _assetBundleLibrary.LoadEssentials( onBundleCompletion);
        }

        private void InitializeRemoteAssetsClient()
        {
            long appBuildNumber;
            if (!long.TryParse(BuildInfo.BuildNumber, out appBuildNumber))
            {
                appBuildNumber = long.MaxValue;
            }
            RemoteAssetsClient.Instance.Initialize("tennis-clash", appBuildNumber, Defines.remoteAssetsServer);
        }

        private void InitializeProviders()
        {
            // Facebook
            FB.Init( delegate() {
                    FB.ActivateApp();
                });

            Ads.InitializeProviders();
        }

        private void InitializeLocalization()
        {
            LocalizationManager.Instance.Initialize();
        }

        private void OnRemoteConfigDownloaded(){
            Logger.Log("Remote Config Downloaded");
        }

        public void LaunchReplayFromUrl(string url)
        {
            var splittedUrl = url.Split('/');
            _externalRequestHandler.ReceiveReplayRequest(splittedUrl[splittedUrl.Length-2],splittedUrl[splittedUrl.Length - 1]);
        }

        private IEnumerator LoadStartupLanguage(Action onCompletion)
        {
            var localizationManager = LocalizationManager.Instance;
            var availableLanguages = localizationManager.GetAvailableLanguages();

            // Get the preferred language from user preferences
            var tennisAppPreferences = new TennisAppPreferences();
            var preferredLanguageCode = tennisAppPreferences.GetLanguage(availableLanguages);
            
            yield return localizationManager.SetPreferredLanguage(preferredLanguageCode, null);

            yield return localizationManager.LoadLanguageStrings();

            LocalizationManager.BroadcastStringsLoadedMessage();

            onCompletion();
        }
    }
}
