/*
 * Builds the game's screens and view components. Each Create method loads a named prefab from the
 * view-prefab bundle, takes its view component, and wires it to shared caches, configs, metagame
 * clients and services held in fields. The factory passes itself into many controllers, so they
 * can build further screens through it. Composite screens (main hub, league hub, shop, tour
 * selection, gameplay) are put together from sub-controllers made by other methods here. Wallet
 * callbacks in these screens jump to the shop tab or open settings. `_runtimeConfig` is only
 * filled by `SetRuntimeConfig`, so that call has to come before any method that passes it on. One
 * shop client, made in the constructor, is shared by every shop-related controller built here.
 */
using UnityEngine;
using SimpleJson;
using UI;

public class ViewControllerFactory
    {
        private App.IAppDelegate _appDelegate;
        private AsyncLoader _asyncLoader;
        private CoroutineWrapper _coroutineWrapper;
        private ExternalRequestHandler _externalRequestHandler;
        private BasicViewControllerFactory _basicFactory;
        private SceneWireframe _wireframe;
        private BagAssetsFactory _bagFactory;
        private ItemAssetsFactory _itemAssetsFactory;
        private IAssetBundleLibrary _bundleLibrary;
        /// <summary>
        /// Source of every view prefab loaded in this class. Each Create method calls LoadAsset
        /// with a fixed name and applies `as GameObject`; if the result is not a GameObject the
        /// cast gives null, and the following GetComponent or Instantiate call throws.
        /// </summary>
        private IAssetBundleWrapper _bundleViewPrefabs;
        /// <summary>
        /// Not set by the constructor, so it holds null until SetRuntimeConfig runs. Every
        /// MatchFactory, MatchmakingViewController, SinglePlayerMatchInitializer and
        /// FriendsRankingViewController built here receives whatever reference the field holds at
        /// that moment.
        /// </summary>
        private IRuntimeConfigurator _runtimeConfig;
        private ItemAssetsCollection _itemAssetsCollection;
        private TourAssetsCollection _tourAssetsCollection;
        private ITennisAnalytics _analytics;
        private GameplayAssetsFactory _gameplayAssetsFactory;
        private GameplayParametersFactory _gameplayParametersFactory;
        private LocalGameplayMatchFactory _gameplayMatchDataFactory;
        /// <summary>
        /// Shared caches. Some values are read once at creation time (TotalMatches, ExpirationDate,
        /// Coins, Gems, Trophies), the cache objects are handed to controllers, and UpdateShopCache
        /// writes refreshed shop data back from the expiration callbacks.
        /// </summary>
        private MetagameCacheCollection _cacheCollection;
        private MetagameClientFactory _clientFactory;
        private MetagameConfigCollection _configCollection;
        private TennisAds _ads;
        private TourAssetsFactory _tourAssetsFactory;
        private ShopGemsFactory _shopGemsFactory;
        private ShopCoinsFactory _shopCoinsFactory;
        private ShopBagsFactory _shopBagsFactory;
        private GemsPromotionFactory _gemsPromotionFactory;
        private EmojiAssetsCollection _emojiAssetsCollection;
        private EmojiAssetsFactory _emojiAssetsFactory;
        /// <summary>
        /// Created once in the constructor rather than per call. Every controller, MatchFactory and
        /// shop-expiration callback built by this factory receives this same client instance.
        /// </summary>
        private MetagameShopClient _metagameShopClient;
        private SafeClock _clock;
        /// <summary>
        /// Passed both to the main hub controllers and to every MatchFactory, so they share one
        /// request pool instance.
        /// </summary>
        private MainHubPresentRequestPool _mainHubPresentRequester;

        /// <summary>
        /// Stores each dependency as given, with no null checks. The only work done here is asking
        /// clientFactory for the shop client, so clientFactory must be non-null now. A null in any
        /// other argument only surfaces when a Create method first uses it.
        /// </summary>
        public ViewControllerFactory(
            App.IAppDelegate appDelegate,
            AsyncLoader asyncLoader,
            CoroutineWrapper coroutineWrapper,
            ExternalRequestHandler externalRequestHandler,
            IAssetBundleLibrary bundleLibrary,
            IAssetBundleWrapper bundleViewPrefabs,
            BasicViewControllerFactory basicFactory,
            SceneWireframe wireframe,
            MetagameCacheCollection cacheCollection,
            MetagameConfigCollection configCollection,
            MetagameClientFactory clientFactory,
            ItemAssetsFactory itemAssetsFactory,
            TourAssetsFactory tourAssetsFactory,
            GameplayAssetsFactory gameplayAssetsFactory,
            GameplayParametersFactory gameplayParametersFactory,
            LocalGameplayMatchFactory gameplayMatchDataFactory,
            ITennisAnalytics analytics,
            TennisAds ads,
            BagAssetsFactory bagFactory,
            ItemAssetsCollection itemAssetsCollection,
            TourAssetsCollection tourAssetsCollection,
            ShopCoinsFactory shopCoinsFactory,
            ShopGemsFactory shopGemsFactory,
            ShopBagsFactory shopBagsFactory,
            GemsPromotionFactory gemsPromotionFactory,
            SafeClock clock,
            MainHubPresentRequestPool mainHubPresentRequester,
            EmojiAssetsFactory emojiAssetsFactory,
            EmojiAssetsCollection emojiAssetsCollection
        )  {
            _appDelegate = appDelegate;
            _asyncLoader = asyncLoader;
            _coroutineWrapper = coroutineWrapper;
            _externalRequestHandler = externalRequestHandler;
            _bundleLibrary = bundleLibrary;
            _bundleViewPrefabs = bundleViewPrefabs;
            _basicFactory = basicFactory;
            _wireframe = wireframe;
            _cacheCollection = cacheCollection;
            _configCollection = configCollection;
            _clientFactory = clientFactory;
            _itemAssetsFactory = itemAssetsFactory;
            _gameplayAssetsFactory = gameplayAssetsFactory;
            _gameplayParametersFactory = gameplayParametersFactory;
            _gameplayMatchDataFactory = gameplayMatchDataFactory;
            _analytics = analytics;
            _ads = ads;
            _tourAssetsFactory = tourAssetsFactory;
            _bagFactory = bagFactory;
            _itemAssetsCollection = itemAssetsCollection;
            _tourAssetsCollection = tourAssetsCollection;
            _emojiAssetsFactory = emojiAssetsFactory;
            _emojiAssetsCollection = emojiAssetsCollection;
            _shopGemsFactory = shopGemsFactory;
            _shopCoinsFactory = shopCoinsFactory;
            _shopBagsFactory = shopBagsFactory;
            _gemsPromotionFactory = gemsPromotionFactory;
            _clock = clock;
            _mainHubPresentRequester = mainHubPresentRequester;
            _metagameShopClient = clientFactory.CreateMetagameShopClient();
        }

        /// <summary>
        /// Must be called before creating matchmaking, end-match, friends-ranking, main-menu or
        /// tour screens, because those read the field while being built. Calling it later does not
        /// change the reference already passed to controllers built earlier.
        /// </summary>
        public void SetRuntimeConfig(IRuntimeConfigurator runtimeConfig)
        {
            _runtimeConfig = runtimeConfig;
        }

        /// <summary>
        /// Forwards to the basic factory. This method is also passed as a method-group delegate to
        /// the name-change and ranking controllers, which lets them create popups on demand through
        /// the basic factory.
        /// </summary>
        public IGenericPopupViewController CreateGenericPopupViewController() {
            return _basicFactory.CreateGenericPopupViewController();
        }

        /// <summary>
        /// Assembles the tutorial main hub: a tutorial items tab, a tutorial main menu tab and a
        /// locked shop tab. A wallet is attached whose coin and gem buttons only switch tabs, and
        /// whose settings button presents a settings screen.
        /// </summary>
        public TutorialMainHubViewController CreateTutorialMainHubViewController() {
            var go = _bundleViewPrefabs.LoadAsset("MainHubView") as GameObject;
            var mainHubView = go.GetComponent<MainHubView>();
            // Rating receives this factory and the player cache. It is passed to the hub
            // controller, which is one of several places that build their own Rating.
            var rating = new Rating(_cacheCollection.PlayerCache, this, _analytics);

            // Built before the hub because the hub constructor takes the overlay controller as an
            // argument.
            var tutorialOverlayVc = CreateTutorialOverlayViewController();
            var mainHubVc = new TutorialMainHubViewController(
                _wireframe,
                _clientFactory.CreateTutorialClient(),
                _cacheCollection.PlayerCache,
                _cacheCollection.LeagueCache,
                _cacheCollection.OneTimeOfferCache,
                _clientFactory.CreateMetagameLeaguesClient(),
                _clientFactory.CreateMetagameBagsClient(),
                this,
                tutorialOverlayVc,
                rating,
                mainHubView,
                _mainHubPresentRequester,
                _appDelegate,
                _clientFactory,
                _coroutineWrapper);

            // Made before the tabs because the main menu tab needs it as its currency animator,
            // and the callbacks below capture it.
            var walletVc = CreateWalletViewController();

            // Tabs are added in the order items, main menu, shop. The Show(2) calls in the wallet
            // callbacks match the shop being the third tab added, so reordering these calls would
            // send the coin and gem buttons elsewhere.
            var itemsVc = CreateTutorialItemsMenuViewController();
            mainHubVc.AddTab(itemsVc, () => _analytics.ClickedDeck());

            var mainMenuVc = CreateTutorialMainMenuViewController();
            mainHubVc.AddTab(mainMenuVc, () => _analytics.ClickedHome());
            mainMenuVc.SetCurrencyAnimator(walletVc);

            // The tutorial hub always uses the locked shop, whatever the player's match count,
            // unlike CreateMainHubViewController.
            var shopVc = CreateLockedShopViewController();
            mainHubVc.AddTab(shopVc, () => _analytics.EnteredStore("Menu"));

            // The first two callbacks (coins, gems) both just show tab 2. There is no scroll
            // because the locked shop has no coin or gem sections to scroll to. The third callback
            // opens settings.
            walletVc.SetupCallbacks(() => mainHubVc.Show(2), () => mainHubVc.Show(2),
                () =>
                {
                    // A fresh settings controller is built on every press. Its close callback
                    // dismisses and destroys that same instance, so no settings screen is kept
                    // between presses.
                    var settingsVc = CreateSettingsViewController();
                    settingsVc.SetupCallbacks(() =>
                    {
                        settingsVc.DismissViewController();
                        settingsVc.Destroy();
                    });
                    mainHubVc.PresentViewController(settingsVc);
                });

            // The wallet is both attached as a child controller and registered as the hub's
            // wallet; the two calls are separate steps on the hub.
            mainHubVc.AttachViewController(walletVc);
            mainHubVc.SetWalletViewController(walletVc);
            // Passes the cached expiration date with a callback that asks the shared shop client
            // to refresh and stores the returned JsonObject in the cache. No cell update follows
            // because this hub has only the locked shop. The null second argument goes to
            // RefreshShop as given.
            mainHubVc.SetupShopExpiration(_cacheCollection.PlayerShopCache.ExpirationDate,
                () => _metagameShopClient.RefreshShop(data => _cacheCollection.UpdateShopCache(data),
                    null));

            return mainHubVc;
        }

        /// <summary>
        /// Assembles the regular main hub. An items tab and a main menu tab are always added; a
        /// full or a locked shop tab is chosen by the player's match count. Wallet and shop wiring
        /// is then handed to SetupWallet. The Logger calls mark progress, so a failure while
        /// loading assets can be located by the last message logged.
        /// </summary>
        public MainHubViewController CreateMainHubViewController() {
            Logger.Log("ViewControllerFactory::CreateMainHubViewController");
            var go = _bundleViewPrefabs.LoadAsset("MainHubView") as GameObject;
            Logger.Log("ViewControllerFactory::MainHubViewCreated");

            var mainHubView = go.GetComponent<MainHubView>();
            // Built here for the hub controller; the main menu and match factories below each
            // create their own Rating instance.
            var rating = new Rating(_cacheCollection.PlayerCache, this, _analytics);

            Logger.Log("ViewControllerFactory::MainHubViewCreated2");

            var mainHubVc = new MainHubViewController(
                _cacheCollection.PlayerCache,
                _cacheCollection.LeagueCache,
                _cacheCollection.OneTimeOfferCache,
                _clientFactory.CreateMetagameLeaguesClient(),
                _clientFactory.CreateMetagameBagsClient(),
                this,
                rating,
                mainHubView,
                _mainHubPresentRequester,
                _appDelegate,
                _clientFactory,
                _coroutineWrapper,
                _wireframe);

            Logger.Log("ViewControllerFactory::MainHubViewCreated3");

            var itemsVc = CreateItemsViewController();
            Logger.Log("ViewControllerFactory::ItemsViewControllerCreated");
            // Read once, when the hub is built. For example, TotalMatches 0 gives false and a
            // locked shop, while TotalMatches 3 gives true and the full ShopViewController. A hub
            // built before the first match keeps the locked shop until a new hub is created.
            var hasPlayedBefore = _cacheCollection.PlayerCache.TotalMatches > 0;

            mainHubVc.AddTab(itemsVc, () => _analytics.ClickedDeck());
            Logger.Log("ViewControllerFactory::CreateWalletViewController");
            var walletVc = CreateWalletViewController();
            Logger.Log("ViewControllerFactory::CreateMainMenuViewController");
            var mainMenuVc = CreateMainMenuViewController();
            // The main menu goes through AddMainMenuTab rather than AddTab, but it is still the
            // second tab added, keeping the shop at position 2.
            mainHubVc.AddMainMenuTab(mainMenuVc, () => _analytics.ClickedHome());
            mainMenuVc.SetCurrencyAnimator(walletVc);
            Logger.Log("ViewControllerFactory::CreateMainMenuViewControllerCreated");

            // Both branches add the shop as the third tab with the same analytics callback. Only
            // the controller type and the isShopEnabled flag passed to SetupWallet differ.
            if (hasPlayedBefore) {
                Logger.Log("ViewControllerFactory::CreateShopViewController");
                var shopVc = CreateShopViewController();
                mainHubVc.AddTab(shopVc, () => _analytics.EnteredStore("Menu"));
                SetupWallet(walletVc, mainHubVc, true, shopVc);
            } else {
                Logger.Log("ViewControllerFactory::CreateLockedShopViewController");
                var shopVc = CreateLockedShopViewController();
                mainHubVc.AddTab(shopVc, () => _analytics.EnteredStore("Menu"));
                SetupWallet(walletVc, mainHubVc, false, shopVc);
            }

            Logger.Log("ViewControllerFactory::Completion");
            return mainHubVc;
        }

        /// <summary>
        /// Wires the wallet into the hub and sets up shop-expiration refreshing. isShopEnabled must
        /// be true only when shopVc is a ShopViewController: every `as ShopViewController` below is
        /// dereferenced inside an isShopEnabled check, and a mismatch would give null and throw.
        /// </summary>
        private void SetupWallet(WalletViewController walletVc, MainHubViewController mainHubVc, bool isShopEnabled, IMainMenuTabBarItemViewController shopVc){
            mainHubVc.AttachViewController(walletVc);
            mainHubVc.SetWalletViewController(walletVc);
            // Coin button: switch to the shop tab and, when the full shop is present, scroll it to
            // the coin section. With the locked shop it only switches tabs.
            walletVc.SetupCallbacks(() => {
                mainHubVc.Show(2);
                if (isShopEnabled){
                    (shopVc as ShopViewController).View().ScrollToCoins();
                }
            }, () => {
                // Gem button: same as the coin button but scrolls to the gem section.
                mainHubVc.Show(2);
                if (isShopEnabled){
                    (shopVc as ShopViewController).View().ScrollToGems();
                }
            },
                () =>
                {
                    // Settings button: builds a new settings controller per press, which dismisses
                    // and destroys itself when closed. It is presented on the hub.
                    var settingsVc = CreateSettingsViewController();
                    settingsVc.SetupCallbacks(() =>
                    {
                        settingsVc.DismissViewController();
                        settingsVc.Destroy();
                    });
                    mainHubVc.PresentViewController(settingsVc);
                });
            // The full shop animates currency through the wallet, just as the main menu tab does.
            // The locked shop gets no animator.
            if (isShopEnabled){
                (shopVc as ShopViewController).SetCurrencyAnimator(walletVc);
            }
            // On shop expiration the shared shop client refreshes, and the local function below
            // handles the returned data.
            mainHubVc.SetupShopExpiration(_cacheCollection.PlayerShopCache.ExpirationDate,
                () => _metagameShopClient.RefreshShop(ProccessRefreshStateCompleted, null));

            // Local function capturing isShopEnabled and shopVc from this call. It first writes
            // the new data into the shop cache and then, for the full shop only, redraws the
            // cells, so the redraw comes after the cache holds the refreshed data.
            void ProccessRefreshStateCompleted(JsonObject data)
            {
                _cacheCollection.UpdateShopCache(data);

                if (isShopEnabled)
                {
                    (shopVc as ShopViewController).UpdateCells();
                }
            }
        }

        /// <summary>
        /// Builds the league hub with three tabs in this order: league ranking, friends ranking and
        /// global ranking. Each tab gets an empty selection callback, so switching tabs records
        /// nothing.
        /// </summary>
        public LeagueHubViewController CreateLeagueHubViewController()
        {
            var go = _bundleViewPrefabs.LoadAsset("LeagueHubView") as GameObject;
            var view = go.GetComponent<LeagueHubView>();

            var vc = new LeagueHubViewController(this, view);

            var leagueRankingVc = CreateLeagueRankingViewController();
            vc.AddTab(leagueRankingVc, () => { });

            var friendsRankingVc = CreateFriendsRankingViewController();
            vc.AddTab(friendsRankingVc, () => { });

            var globalRankingVc = CreateRankingViewController();
            // The lambda captures vc and calls View() only when the global ranking closes. By then
            // vc is assigned, so closing the global ranking runs the hub view's close callback.
            globalRankingVc.Setup(() => vc.View().CloseCallback());
            vc.AddTab(globalRankingVc, () => { });

            return vc;
        }

        /// <summary>
        /// Builds the regular main menu together with its match-creation stack. This is a
        /// MatchFactory over most shared services, plus a local client-server factory and a
        /// LocalMatchFactory on top of both. Every call builds a new stack, so two menus never
        /// share a MatchFactory.
        /// </summary>
        private MainMenuViewController CreateMainMenuViewController(){
            Logger.Log("ViewControllerFactory::CreateMainMenuViewController");
            var go = _bundleViewPrefabs.LoadAsset("MainMenuView") as GameObject;

            var rating = new Rating(_cacheCollection.PlayerCache, this, _analytics);
            // MatchFactory receives this factory, the asset and parameter factories, and most
            // caches, configs and shared clients. It also gets a new leagues client and the
            // current `_runtimeConfig`, which is null if SetRuntimeConfig has not run yet.
            var gameplayMatch = new MatchFactory(_asyncLoader, _externalRequestHandler, this, _itemAssetsFactory, _gameplayAssetsFactory,
                _gameplayParametersFactory, _analytics, _cacheCollection.PlayerCache, _cacheCollection.TutorialCache, _cacheCollection.OneTimeOfferCache,
                _cacheCollection.BagCache, _configCollection, _tourAssetsCollection, _runtimeConfig, _cacheCollection.PlayerShopCache, _coroutineWrapper,
                rating, _mainHubPresentRequester, _metagameShopClient, _clientFactory.CreateMetagameLeaguesClient(), _emojiAssetsFactory, _emojiAssetsCollection);
            // Character curve parameters feed a new LocalGameplayMatchFactory made from
            // ItemsConfig. This is separate from the `_gameplayMatchDataFactory` field, which goes
            // to the menu controller.
            var characterCurveParams = _gameplayParametersFactory.CreateCharacterCurveParameters();
            var practiceGameplayMatch = new PracticeFactory(_cacheCollection.PlayerCache, _cacheCollection.PlayerInventoryCache,
                new LocalGameplayMatchFactory(_configCollection.ItemsConfig, characterCurveParams), gameplayMatch, _clientFactory.CreateTutorialClient());

            // One LocalClientServerFactory instance goes both into LocalMatchFactory and directly
            // into the menu controller, so both work through the same object.
            var clientServerFactory = new LocalClientServerFactory(_coroutineWrapper);
            var localClientServerFactory = new LocalMatchFactory(
                gameplayMatch, clientServerFactory,
                _configCollection.ItemsConfig, _cacheCollection.PlayerInventoryCache, _cacheCollection.PlayerCache, this, _clientFactory, _wireframe, _analytics, _appDelegate);

            // Besides the shared factories, the menu gets a bags client, a replay client, the
            // league and bag caches, bag and tour configs, the external request handler, LocalHash
            // and the clock.
            return new MainMenuViewController(
                go.GetComponent<MainMenuView>(),
                this,
                _gameplayMatchDataFactory,
                clientServerFactory,
                gameplayMatch,
                localClientServerFactory,
                _tourAssetsFactory,
                _bagFactory,
                _itemAssetsFactory,
                _clientFactory.CreateMetagameBagsClient(),
                _clientFactory.CreateReplayClient(),
                _cacheCollection.PlayerCache,
                _cacheCollection.BagCache,
                _cacheCollection.PlayerInventoryCache,
                _cacheCollection.LeagueCache,
                _tourAssetsCollection,
                _configCollection.BagsConfig,
                _configCollection.TourConfig,
                _coroutineWrapper,
                _externalRequestHandler,
                _wireframe,
                _analytics,
                _configCollection.LocalHash,
                _clock);
        }

        /// <summary>
        /// Tutorial counterpart of CreateMainMenuViewController. It builds the same match stack but
        /// passes a tutorial client where the regular menu gets a replay client. It passes neither
        /// the external request handler nor LocalHash to the controller.
        /// </summary>
        private TutorialMainMenuViewController CreateTutorialMainMenuViewController(){
            Logger.Log("ViewControllerFactory::CreateTutorialMainMenuViewController");
            var go = _bundleViewPrefabs.LoadAsset("MainMenuView") as GameObject;

            var rating = new Rating(_cacheCollection.PlayerCache, this, _analytics);
            var gameplayMatch = new MatchFactory(_asyncLoader, _externalRequestHandler, this, _itemAssetsFactory, _gameplayAssetsFactory,
                _gameplayParametersFactory, _analytics, _cacheCollection.PlayerCache, _cacheCollection.TutorialCache, _cacheCollection.OneTimeOfferCache,
                _cacheCollection.BagCache, _configCollection, _tourAssetsCollection, _runtimeConfig, _cacheCollection.PlayerShopCache, _coroutineWrapper,
                rating, _mainHubPresentRequester, _metagameShopClient, _clientFactory.CreateMetagameLeaguesClient(), _emojiAssetsFactory, _emojiAssetsCollection);
            var characterCurveParams = _gameplayParametersFactory.CreateCharacterCurveParameters();
            var practiceGameplayMatch = new PracticeFactory(_cacheCollection.PlayerCache, _cacheCollection.PlayerInventoryCache,
                new LocalGameplayMatchFactory(_configCollection.ItemsConfig, characterCurveParams), gameplayMatch, _clientFactory.CreateTutorialClient());

            var clientServerFactory = new LocalClientServerFactory(_coroutineWrapper);
            var localClientServerFactory = new LocalMatchFactory(
                gameplayMatch, clientServerFactory,
                _configCollection.ItemsConfig, _cacheCollection.PlayerInventoryCache, _cacheCollection.PlayerCache, this, _clientFactory, _wireframe, _analytics, _appDelegate);

            return new TutorialMainMenuViewController(
                go.GetComponent<MainMenuView>(),
                this,
                _gameplayMatchDataFactory,
                clientServerFactory,
                gameplayMatch,
                localClientServerFactory,
                _tourAssetsFactory,
                _bagFactory,
                _itemAssetsFactory,
                _clientFactory.CreateMetagameBagsClient(),
                _clientFactory.CreateTutorialClient(),
                _cacheCollection.PlayerCache,
                _cacheCollection.BagCache,
                _cacheCollection.PlayerInventoryCache,
                _cacheCollection.LeagueCache,
                _tourAssetsCollection,
                _configCollection.BagsConfig,
                _configCollection.TourConfig,
                _coroutineWrapper,
                _wireframe,
                _analytics,
                _clock);

        }

        /// <summary>
        /// Builds the tour selection screen with a practice factory and a wallet. The wallet's coin
        /// and gem buttons leave this screen by building and presenting a new main hub on its shop
        /// tab.
        /// </summary>
        public TourSelectionViewController CreateTourSelectionViewController() {

            var go = _bundleViewPrefabs.LoadAsset("TourSelectionView") as GameObject;
            var view = go.GetComponent<TourSelectionView>();
            var rating = new Rating(_cacheCollection.PlayerCache, this, _analytics);
            var matchFactory = new MatchFactory(_asyncLoader, _externalRequestHandler, this, _itemAssetsFactory, _gameplayAssetsFactory,
                _gameplayParametersFactory, _analytics, _cacheCollection.PlayerCache, _cacheCollection.TutorialCache, _cacheCollection.OneTimeOfferCache,
                _cacheCollection.BagCache, _configCollection, _tourAssetsCollection, _runtimeConfig, _cacheCollection.PlayerShopCache, _coroutineWrapper,
                rating, _mainHubPresentRequester, _metagameShopClient, _clientFactory.CreateMetagameLeaguesClient(), _emojiAssetsFactory, _emojiAssetsCollection);
            
            var characterCurveParams = _gameplayParametersFactory.CreateCharacterCurveParameters();
            // PracticeFactory wraps the MatchFactory made just above with a new local match
            // factory and a tutorial client. It is the only match-related factory the tour
            // controller receives.
            var practiceFactory = new PracticeFactory(_cacheCollection.PlayerCache, _cacheCollection.PlayerInventoryCache,
                new LocalGameplayMatchFactory(_configCollection.ItemsConfig, characterCurveParams), matchFactory, _clientFactory.CreateTutorialClient());

            var tourController = new TourSelectionViewController(view, this,
                practiceFactory, _cacheCollection.PlayerCache, _cacheCollection.PlayerShopCache, _cacheCollection.PlayerInventoryCache,
                _configCollection.TourConfig, _configCollection.ItemsConfig, _tourAssetsCollection,
                _wireframe, _analytics, _ads, _asyncLoader, _coroutineWrapper, _bundleLibrary);


            var walletVc = CreateWalletViewController();
            // Coin button: show the "main_menu" loading view, build a whole new main hub, present
            // it, then switch it to tab 2.
            walletVc.SetupCallbacks(() => 
            {
                _wireframe.PresentLoadingView("main_menu");
                var menu = CreateMainHubViewController();
                _wireframe.PresentViewController(menu);
                menu.Show(2);

                // Tab 2 of a new hub is the shop. The cast yields a ShopViewController only when
                // that hub was built with the full shop.
                var shopVc = menu.ViewControllerAtIndex(2) as ShopViewController;
                // Repeats the TotalMatches > 0 rule CreateMainHubViewController used to choose the
                // shop. With 0 matches tab 2 holds a locked shop, the cast above gives null, and
                // skipping the scroll avoids dereferencing it.
                if (_cacheCollection.PlayerCache.TotalMatches > 0){
                    shopVc.View().ScrollToCoins();
                }
            },
            () => 
            {
                // Gem button: same hub rebuild and tab switch as the coin button, but scrolls to
                // the gem section.
                _wireframe.PresentLoadingView("main_menu");
                var menu = CreateMainHubViewController();
                _wireframe.PresentViewController(menu);
                menu.Show(2);
                var shopVc = menu.ViewControllerAtIndex(2) as ShopViewController;

                if (_cacheCollection.PlayerCache.TotalMatches > 0){
                    shopVc.View().ScrollToGems();
                }
            }, () =>
                {
                    // Settings opens over the tour controller itself rather than a hub. A new
                    // settings instance is made per press and destroyed on close.
                    var settingsVc = CreateSettingsViewController();
                    settingsVc.SetupCallbacks(() =>
                    {
                        settingsVc.DismissViewController();
                        settingsVc.Destroy();
                    });
                    tourController.PresentViewController(settingsVc);
                });

            // Seeds the wallet with the player's current Coins, Gems and Trophies from the cache,
            // read when the screen is built.
            walletVc.Setup(
                _cacheCollection.PlayerCache.Coins,
                _cacheCollection.PlayerCache.Gems,
                _cacheCollection.PlayerCache.Trophies    
            );
            // The wallet is attached and registered on the tour controller, as the hub does with
            // its own wallet.
            tourController.AttachViewController(walletVc);
            tourController.SetWalletViewController(walletVc);

            return tourController;
        }

        /// <summary>
        /// Tutorial counterpart of CreateTourSelectionViewController. The controller class differs
        /// and receives an extra tutorial client. The wallet callbacks are the same. The wallet is
        /// attached without a Setup call with the cached coin, gem and trophy values.
        /// </summary>
        public TutorialTourSelectionViewController CreateTutorialTourSelectionViewController() {

            var go = _bundleViewPrefabs.LoadAsset("TourSelectionView") as GameObject;
            var view = go.GetComponent<TourSelectionView>();
            var rating = new Rating(_cacheCollection.PlayerCache, this, _analytics);
            var matchFactory = new MatchFactory(_asyncLoader, _externalRequestHandler, this, _itemAssetsFactory, _gameplayAssetsFactory,
                _gameplayParametersFactory, _analytics, _cacheCollection.PlayerCache, _cacheCollection.TutorialCache, _cacheCollection.OneTimeOfferCache,
                _cacheCollection.BagCache, _configCollection, _tourAssetsCollection, _runtimeConfig, _cacheCollection.PlayerShopCache, _coroutineWrapper,
                rating, _mainHubPresentRequester, _metagameShopClient, _clientFactory.CreateMetagameLeaguesClient(), _emojiAssetsFactory, _emojiAssetsCollection);
            var characterCurveParams = _gameplayParametersFactory.CreateCharacterCurveParameters();
            var practiceFactory = new PracticeFactory(_cacheCollection.PlayerCache, _cacheCollection.PlayerInventoryCache,
                new LocalGameplayMatchFactory(_configCollection.ItemsConfig, characterCurveParams), matchFactory, _clientFactory.CreateTutorialClient());

            var tourController = new TutorialTourSelectionViewController(view, this,
                practiceFactory, _cacheCollection.PlayerCache, _cacheCollection.PlayerShopCache, _cacheCollection.PlayerInventoryCache,
                _configCollection.TourConfig, _configCollection.ItemsConfig, _tourAssetsCollection,
                _wireframe, _analytics, _ads, _asyncLoader, _coroutineWrapper, _clientFactory.CreateTutorialClient(), _bundleLibrary);

            var walletVc = CreateWalletViewController();
            walletVc.SetupCallbacks(() => 
            {
                _wireframe.PresentLoadingView("main_menu");
                var menu = CreateMainHubViewController();
                _wireframe.PresentViewController(menu);
                menu.Show(2);

                var shopVc = menu.ViewControllerAtIndex(2) as ShopViewController;
                if (_cacheCollection.PlayerCache.TotalMatches > 0){
                    shopVc.View().ScrollToCoins();
                }
            },
            () => 
            {
                _wireframe.PresentLoadingView("main_menu");
                var menu = CreateMainHubViewController();
                _wireframe.PresentViewController(menu);
                menu.Show(2);
                var shopVc = menu.ViewControllerAtIndex(2) as ShopViewController;

                if (_cacheCollection.PlayerCache.TotalMatches > 0){
                    shopVc.View().ScrollToGems();
                }
            }, () =>
                {
                    var settingsVc = CreateSettingsViewController();
                    settingsVc.SetupCallbacks(() =>
                    {
                        settingsVc.DismissViewController();
                        settingsVc.Destroy();
                    });
                    tourController.PresentViewController(settingsVc);
                });

            tourController.AttachViewController(walletVc);
            tourController.SetWalletViewController(walletVc);

            return tourController;
        }

        /// <summary>
        /// Builds the matchmaking screen with its own MatchFactory, a matchmaking client, and the
        /// current `_runtimeConfig`, which must already be set for matchmaking to receive it.
        /// </summary>
        public MatchmakingViewController CreateMatchmakingViewController() {
            var go = _bundleViewPrefabs.LoadAsset("MatchmakingView") as GameObject;
            var view = go.GetComponent<MatchmakingView>();
            var rating = new Rating(_cacheCollection.PlayerCache, this, _analytics);
            var matchFactory = new MatchFactory(_asyncLoader, _externalRequestHandler, this, _itemAssetsFactory, _gameplayAssetsFactory,
                _gameplayParametersFactory, _analytics, _cacheCollection.PlayerCache, _cacheCollection.TutorialCache, _cacheCollection.OneTimeOfferCache,
                _cacheCollection.BagCache, _configCollection, _tourAssetsCollection, _runtimeConfig, _cacheCollection.PlayerShopCache, _coroutineWrapper,
                rating, _mainHubPresentRequester, _metagameShopClient, _clientFactory.CreateMetagameLeaguesClient(), _emojiAssetsFactory, _emojiAssetsCollection);
            return new MatchmakingViewController(_clientFactory.CreateMatchmakingClient(), _cacheCollection.PlayerCache,
                matchFactory, this, _wireframe, _analytics, _runtimeConfig, view, _configCollection.ItemsConfig, _cacheCollection.PlayerInventoryCache, _itemAssetsFactory, _coroutineWrapper, _externalRequestHandler);
        }

        /// <summary>
        /// Uses the matchmaking view prefab, but the rematch controller itself only receives the
        /// items config, item asset factory and view.
        /// </summary>
        public RematchViewController CreateRematchViewController(string tourId){

            var go = _bundleViewPrefabs.LoadAsset("MatchmakingView") as GameObject;
            var view = go.GetComponent<MatchmakingView>();
            var rating = new Rating(_cacheCollection.PlayerCache, this, _analytics);
            var gameplayMatch = new MatchFactory(_asyncLoader, _externalRequestHandler, this, _itemAssetsFactory, _gameplayAssetsFactory,
                _gameplayParametersFactory, _analytics, _cacheCollection.PlayerCache, _cacheCollection.TutorialCache, _cacheCollection.OneTimeOfferCache,
                _cacheCollection.BagCache, _configCollection, _tourAssetsCollection, _runtimeConfig, _cacheCollection.PlayerShopCache, _coroutineWrapper,
                rating, _mainHubPresentRequester, _metagameShopClient, _clientFactory.CreateMetagameLeaguesClient(), _emojiAssetsFactory, _emojiAssetsCollection);
            return new RematchViewController(_configCollection.ItemsConfig, _itemAssetsFactory, view);
        }

        /// <summary>
        /// Full gameplay screen. The main view comes from the prefab's component, while the scores,
        /// score-change, serve-speed and message views are Instantiate'd copies. Each is attached
        /// to the view through its setter.
        /// </summary>
        public GameplayViewController CreateGameplayViewController() {
            var go = _bundleViewPrefabs.LoadAsset("GameplayView") as GameObject;
            var gameplayView = go.GetComponent<GameplayView>();
            var vc = new GameplayViewController(this, gameplayView);

            var scoreGO = _bundleViewPrefabs.LoadAsset("GameplayScoresView") as GameObject;
            // Instantiate clones the loaded prefab into the scene; GetComponent then reads the
            // scores view from that clone, not from the bundle asset.
            var gameplayScoresView = GameObject.Instantiate(scoreGO).GetComponent<GameplayScoresView>();
            vc.View().SetScoresView(gameplayScoresView);

            var scorechange = CreateGameplayScoreChangeView();
            vc.View().SetScoreChangeAnimationView(scorechange);

            var speed = CreateServeSpeedView();
            vc.View().SetServeSpeedView(speed);

            var message = CreateGameplayMessageView();
            vc.View().SetMessageView(message);

            return vc;
        }

        /// <summary>
        /// Lighter variant of the gameplay screen. Only the score-change animation and serve-speed
        /// views are attached; there is no scores panel and no message view.
        /// </summary>
        public GameplayViewController CreateShortMatchGameplayViewController() {
            var go = _bundleViewPrefabs.LoadAsset("GameplayView") as GameObject;
            var gameplayView = go.GetComponent<GameplayView>();
            var vc = new GameplayViewController(this, gameplayView);

            var scorechange = CreateGameplayScoreChangeView();
            vc.View().SetScoreChangeAnimationView(scorechange);

            var speed = CreateServeSpeedView();
            vc.View().SetServeSpeedView(speed);

            return vc;
        }

        /// <summary>
        /// Returns a component on a new instance of the progress-view prefab; each call creates
        /// another copy.
        /// </summary>
        public GameplayTutorialProgressView CreateGameplayTutorialProgressView()
        {
            var scoreGO = _bundleViewPrefabs.LoadAsset("GameplayTutorialProgressView") as GameObject;
            var view = GameObject.Instantiate(scoreGO).GetComponent<GameplayTutorialProgressView>();

            return view;
        }

        /// <summary>
        /// Onboarding gameplay controller over the basic gameplay view. Compared with
        /// CreateGameplayBasicViewController it also receives this factory and a tutorial client.
        /// </summary>
        public GameplayOnboardViewController CreateGameplayOnboardViewController(GameLoop gameLoop, SceneWireframe sceneWireframe)
        {
            var gameplayBasicView = CreateGameplayBasicView();
            return new GameplayOnboardViewController(gameLoop, sceneWireframe, gameplayBasicView, this, _clientFactory.CreateTutorialClient(), _analytics);
        }

        /// <summary>
        /// The caller supplies the game loop and wireframe; the controller does not use the
        /// `_wireframe` field.
        /// </summary>
        public GameplayBasicViewController CreateGameplayBasicViewController(GameLoop gameLoop, SceneWireframe sceneWireframe)
        {
            var gameplayBasicView = CreateGameplayBasicView();
            return new GameplayBasicViewController(gameLoop, sceneWireframe, gameplayBasicView, _analytics);
        }

        /// <summary>
        /// Instantiates a new copy of the time-trial prefab per call and returns its component.
        /// </summary>
        public PracticeTimeTrialView CreatePracticeTimeTrialView()
        {
            var timeTrialGO = _bundleViewPrefabs.LoadAsset("PracticeTimeTrialView") as GameObject;
            return GameObject.Instantiate(timeTrialGO).GetComponent<PracticeTimeTrialView>();
        }

        public PracticeEndView CreatePracticeEndView()
        {
            var endGO = _bundleViewPrefabs.LoadAsset("PracticeEndView") as GameObject;
            return GameObject.Instantiate(endGO).GetComponent<PracticeEndView>();
        }

        /// <summary>
        /// Instantiate on a component clones that component's whole GameObject and returns the
        /// matching component on the copy, so every call yields a separate HUD.
        /// </summary>
        public SwipeInputView CreateSwipeInputHUDView()
        {
            var go = _bundleViewPrefabs.LoadAsset("SwipeInputHUDView") as GameObject;
            var swipeInputView = go.GetComponent<SwipeInputView>();

            return GameObject.Instantiate(swipeInputView);
        }

        /// <summary>
        /// Builds the end-of-match screen around the caller's gameplay client. It includes a
        /// SinglePlayerMatchInitializer backed by a new MatchFactory, which passes the player
        /// cache, wireframe and runtime config on to the next match.
        /// </summary>
        public EndMatchViewController CreateMatchEndViewController(IGameplayClient gameplayClient){
            var go = _bundleViewPrefabs.LoadAsset("EndMatchView") as GameObject;
            var endView = go.GetComponent<EndMatchView>();

            var rating = new Rating(_cacheCollection.PlayerCache, this, _analytics);
            var gameplayMatch = new MatchFactory(_asyncLoader, _externalRequestHandler, this, _itemAssetsFactory, _gameplayAssetsFactory,
                _gameplayParametersFactory, _analytics, _cacheCollection.PlayerCache, _cacheCollection.TutorialCache, _cacheCollection.OneTimeOfferCache,
                _cacheCollection.BagCache, _configCollection, _tourAssetsCollection, _runtimeConfig, _cacheCollection.PlayerShopCache, _coroutineWrapper,
                rating, _mainHubPresentRequester, _metagameShopClient, _clientFactory.CreateMetagameLeaguesClient(), _emojiAssetsFactory, _emojiAssetsCollection);

            var singlePlayerMatchInitializer = new SinglePlayerMatchInitializer(
                _cacheCollection.PlayerCache,
                gameplayMatch,
                _wireframe,
                _runtimeConfig);

            return new EndMatchViewController(gameplayClient, _clientFactory.CreateMatchmakingClient(), _cacheCollection.PlayerCache, _cacheCollection.PlayerShopCache, _bagFactory, _wireframe, this, singlePlayerMatchInitializer, _coroutineWrapper, _analytics, endView);
        }

        /// <summary>
        /// Replay end screen: it gets the opponent team and gameplay client from the caller and
        /// needs no caches or match factory.
        /// </summary>
        public EndReplayMatchViewController CreateReplayMatchEndViewController(Team opponentTeam, IGameplayClient gameplayClient){

            var go = _bundleViewPrefabs.LoadAsset("EndReplayMatchView") as GameObject;
            var endView = go.GetComponent<EndReplayMatchView>();

            return new EndReplayMatchViewController(opponentTeam, gameplayClient, _wireframe, this, _analytics, endView);
        }

        /// <summary>
        /// Only the opponent id, player cache and view are needed for the friends end-match screen.
        /// </summary>
        public FriendsEndMatchViewController CreateFriendsEndMatchViewController(string opponentPublicId){
            var go = _bundleViewPrefabs.LoadAsset("FriendsEndMatchView") as GameObject;
            var view = go.GetComponent<FriendsEndMatchView>();

            return new FriendsEndMatchViewController(opponentPublicId, _cacheCollection.PlayerCache, view);
        }

        /// <summary>
        /// Same pattern as the swipe HUD: each call returns a component on a new clone of the
        /// prefab.
        /// </summary>
        public DebugHUDView CreateDebugHUDView()
        {
            var go = _bundleViewPrefabs.LoadAsset("DebugHUDView") as GameObject;
            var debugView = go.GetComponent<DebugHUDView>();

            return GameObject.Instantiate(debugView);
        }

        /// <summary>
        /// The score-change view is looked up with GetComponentInChildren, so it can sit on the
        /// prefab root or any child of the cloned object.
        /// </summary>
        private GameplayScoreChangeView CreateGameplayScoreChangeView()
        {
            var go = _bundleViewPrefabs.LoadAsset("CenterScorePrefab") as GameObject;
            var prefab = GameObject.Instantiate(go);

            var scorechange = prefab.GetComponentInChildren<GameplayScoreChangeView>();
            return scorechange;
        }

        /// <summary>
        /// Clones the message prefab and returns its GameplayMessageView; used only by the full
        /// gameplay screen.
        /// </summary>
        private GameplayMessageView CreateGameplayMessageView()
        {
            var go = _bundleViewPrefabs.LoadAsset("GameplayMessageView") as GameObject;
            var view = GameObject.Instantiate(go);

            var message = view.GetComponent<GameplayMessageView>();
            return message;
        }

        /// <summary>
        /// The direct cast throws InvalidCastException for a non-GameObject asset, unlike the `as`
        /// casts elsewhere, which give null. The emoji collection and factory fields are passed
        /// unchanged.
        /// </summary>
        public GameplayEmojiPanelViewController CreateGameplayEmojiPanelViewController()
        {
            GameplayEmojiPanelView gameplayEmojiPanel = ((GameObject)_bundleViewPrefabs.LoadAsset("GameplayEmojiPanelView")).GetComponent<GameplayEmojiPanelView>();
            return new GameplayEmojiPanelViewController(_emojiAssetsCollection, _emojiAssetsFactory, gameplayEmojiPanel);
        }

        public IGameplayShortLivedMessageViewController CreateGameplayShortLivedMessageViewController()
        {
            // Loads the prefab and passes its ShortLivedMessageView component to the controller
            // without cloning it here.
            ShortLivedMessageView gameplayShortLivedMessageView = (_bundleViewPrefabs.LoadAsset("GameplayShortLivedMessageView") as GameObject).GetComponent<ShortLivedMessageView>();
            return new GameplayShortLivedMessageViewController(gameplayShortLivedMessageView);
        }

        /// <summary>
        /// Card info controllers receive this factory, so they can build further screens through
        /// it.
        /// </summary>
        public CharacterCardViewController CreateCharacterCardViewController(){
            var go = _bundleViewPrefabs.LoadAsset("CharacterCardInfoView") as GameObject;
            var cardView = go.GetComponent<CharacterCardInfoView>();

            return new CharacterCardViewController(cardView, this);
        }
        
        public ItemCardInfoViewController CreateItemCardViewController(){
            var go = _bundleViewPrefabs.LoadAsset("ItemCardInfoView") as GameObject;
            var cardView = go.GetComponent<ItemCardInfoView>();

            return new ItemCardInfoViewController(cardView, this);
        }

        public UpgradeItemViewController CreateUpgradeItemViewController()
        {
            var go = _bundleViewPrefabs.LoadAsset("UpgradeItemView") as GameObject;
            var view = go.GetComponent<UpgradeItemView>();

            return new UpgradeItemViewController(view);
        }

        public EquipConsumableViewController CreateEquipConsumableViewController()
        {
            var go = _bundleViewPrefabs.LoadAsset("EquipConsumableView") as GameObject;
            var view = go.GetComponent<EquipConsumableView>();

            // The consumable equip screen receives the most dependencies of the card screens:
            // inventory, shop and player caches, the full config collection, a player client, the
            // shared shop client, analytics and the wireframe.
            return new EquipConsumableViewController(view,this, _cacheCollection.PlayerInventoryCache, _itemAssetsFactory, _configCollection, _cacheCollection.PlayerShopCache, _clientFactory.CreateMetagamePlayerClient(), _itemAssetsCollection, _cacheCollection.PlayerCache, _metagameShopClient, _analytics, _wireframe);
        }

        public CompareCharacterInfoViewController CreateCompareCharacterInfoViewController(){
            var go = _bundleViewPrefabs.LoadAsset("CompareCharacterInfoView") as GameObject;
            var cardView = go.GetComponent<CompareCharacterInfoView>();

            return new CompareCharacterInfoViewController(cardView, this);
        }
        
        public CompareItemViewController CreateCompareItemViewController(){
            var go = _bundleViewPrefabs.LoadAsset("CompareItemInfoView") as GameObject;
            var cardView = go.GetComponent<CompareItemInfoView>();

            return new CompareItemViewController(cardView, this);
        }

        /// <summary>
        /// Each call instantiates a new attribute row from the prefab, so callers can build one row
        /// per stat.
        /// </summary>
        public CompareFixedStatAttributeView CreateCompareFixedAttributeView()
        {
            var cardAttributeGO = _bundleViewPrefabs.LoadAsset("CompareFixedStatAttributeView") as GameObject;
            var cardView = GameObject.Instantiate(cardAttributeGO).GetComponent<CompareFixedStatAttributeView>();

            return cardView;
        }

        public ConsumableInfoViewController CreateConsumableInfoViewController()
        {
            var go = _bundleViewPrefabs.LoadAsset("ConsumableInfoView") as GameObject;
            var cardView = go.GetComponent<ConsumableInfoView>();

            return new ConsumableInfoViewController(cardView, this);
        }

        /// <summary>
        /// Creates a new card instance per call, suitable for filling lists of consumable cards.
        /// </summary>
        public ConsumableCardView CreateConsumableCardView()
        {
            var go = _bundleViewPrefabs.LoadAsset("ConsumableCardView") as GameObject;
            var prefab = GameObject.Instantiate(go);

            var card = prefab.GetComponent<ConsumableCardView>();
            return card;
        }

        /// <summary>
        /// Same per-call instantiation as CreateCompareFixedAttributeView, but for the plain
        /// fixed-stat row prefab.
        /// </summary>
        public FixedAttributeView CreateFixedAttributeView()
        {
            var cardAttributeGO = _bundleViewPrefabs.LoadAsset("FixedStatAttributeView") as GameObject;
            var cardView = GameObject.Instantiate(cardAttributeGO).GetComponent<FixedAttributeView>();

            return cardView;
        }

        /// <summary>
        /// Returns an EmojiBubble on a fresh clone of the prefab; every call adds a new object to
        /// the scene.
        /// </summary>
        public EmojiBubble CreateEmojiBubble()
        {
            var go = _bundleViewPrefabs.LoadAsset("EmojiBubble") as GameObject;
            var prefab = GameObject.Instantiate(go);
            var emojiBubble = prefab.GetComponent<EmojiBubble>();
            return emojiBubble;
        }

        public SpeechBubble CreateSpeechBubble()
        {
            var go = _bundleViewPrefabs.LoadAsset("SpeechBubble") as GameObject;
            var prefab = GameObject.Instantiate(go);
            var speechBubble = prefab.GetComponent<SpeechBubble>();
            return speechBubble;
        }

        /// <summary>
        /// Regular name change: the controller gets the client factory and a popup-creating
        /// delegate, so it can build its own clients and error popups.
        /// </summary>
        public ChangePlayerNameViewController CreateChangePlayerNameViewController()
        {
            var go = _bundleViewPrefabs.LoadAsset("ChangePlayerNameView") as GameObject;
            var view = go.GetComponent<ChangePlayerNameView>();

            return new ChangePlayerNameViewController(_clientFactory, _cacheCollection.PlayerCache, CreateGenericPopupViewController, view, _analytics);
        }

        /// <summary>
        /// Same controller class as CreateChangePlayerNameViewController, but over the tutorial
        /// name-change prefab.
        /// </summary>
        public ChangePlayerNameViewController CreateTutorialChangePlayerNameView()
        {
            var go = _bundleViewPrefabs.LoadAsset("TutorialChangePlayerNameView") as GameObject;
            var view = go.GetComponent<ChangePlayerNameView>();

            return new ChangePlayerNameViewController(_clientFactory, _cacheCollection.PlayerCache, CreateGenericPopupViewController, view, _analytics);
        }

        /// <summary>
        /// Loads the same tutorial prefab as CreateTutorialChangePlayerNameView but wraps it in the
        /// tutorial-specific controller class.
        /// </summary>
        public TutorialChangePlayerNameViewController CreateTutorialChangePlayerNameViewController()
        {
            var go = _bundleViewPrefabs.LoadAsset("TutorialChangePlayerNameView") as GameObject;
            var view = go.GetComponent<ChangePlayerNameView>();

            return new TutorialChangePlayerNameViewController(_clientFactory, _cacheCollection.PlayerCache, CreateGenericPopupViewController, view, _analytics);
        }

        /// <summary>
        /// Global ranking tab for the league hub. It gets a ranking client, a picture client and
        /// the popup delegate.
        /// </summary>
        private RankingViewController CreateRankingViewController(){
            var go = _bundleViewPrefabs.LoadAsset("RankingView") as GameObject;
            var view = go.GetComponent<RankingView>();

            return new RankingViewController(view, _clientFactory.CreateRankingClient(), _clientFactory.CreateMetagamePictureClient(), CreateGenericPopupViewController);
        }

        /// <summary>
        /// The bag-opening screen gets inventory and league caches, league and item configs, the
        /// item and bag asset factories, and this factory for follow-up screens.
        /// </summary>
        public BagOpenViewController CreateBagOpenViewController(){
            var go = _bundleViewPrefabs.LoadAsset("BagOpenView") as GameObject;
            var view = go.GetComponent<BagOpenView>();

            return new BagOpenViewController(view, _cacheCollection.PlayerInventoryCache, _cacheCollection.LeagueCache, _configCollection.LeaguesConfig, _configCollection.ItemsConfig, _itemAssetsFactory, _bagFactory, this);
        }

        public BagContentViewController CreateBagContentViewController(){
            var go = _bundleViewPrefabs.LoadAsset("BagContentView") as GameObject;
            var view = go.GetComponent<BagContentView>();
            // Bag content uses a bags client, the bag cache and the clock.
            return new BagContentViewController(view, _clientFactory.CreateMetagameBagsClient(), _cacheCollection.BagCache, _analytics, _clock);
        }

        public NewCardViewController CreateNewCardViewController(){
            var go = _bundleViewPrefabs.LoadAsset("NewCardView") as GameObject;
            var view = go.GetComponent<NewCardView>();

            return new NewCardViewController(view);
        }

        /// <summary>
        /// Assembles the full shop from five sub-controllers: cards, gems, coins, bags and
        /// consumables. Each is built by a private method below from its own prefab and wired
        /// together with caches, the bags client and the shared shop client.
        /// </summary>
        public ShopViewController CreateShopViewController(){
            var go = _bundleViewPrefabs.LoadAsset("ShopView") as GameObject;
            var shopView = go.GetComponent<ShopView>();

            var cardsVc = CreateShopCardsViewController();
            var gemsVc = CreateShopGemsViewController();
            var coinsVc = CreateShopCoinsViewController();
            var bagVc = CreateShopBagsViewController();
            var consumablesVc = CreateShopConsumablesViewController();

           
            // The sub-controllers are passed in the order cards, gems, coins, bags, consumables.
            return new ShopViewController(shopView, this, _cacheCollection.PlayerCache, _cacheCollection.PlayerShopCache, _cacheCollection.PlayerInventoryCache,
                                          _clientFactory.CreateMetagameBagsClient(), _metagameShopClient, cardsVc, gemsVc, coinsVc, bagVc, consumablesVc, _configCollection.ItemsConfig, _analytics);
        }

        /// <summary>
        /// League ranking tab: league cache, leagues and picture clients, league, bag and tour
        /// configs, the coroutine wrapper and the bag asset factory.
        /// </summary>
        private LeagueRankingViewController CreateLeagueRankingViewController() {
            var go = _bundleViewPrefabs.LoadAsset("LeagueRankingView") as GameObject;
            var view = go.GetComponent<LeagueRankingView>();

            var vc = new LeagueRankingViewController(view,
                this,
                _cacheCollection.LeagueCache,
                _clientFactory.CreateMetagameLeaguesClient(),
                _clientFactory.CreateMetagamePictureClient(),
                _configCollection.LeaguesConfig,
                _configCollection.BagsConfig,
                _configCollection.TourConfig,
                _coroutineWrapper,
                _bagFactory);
            
            return vc;
        }

        /// <summary>
        /// Friends ranking tab. It has its own MatchFactory, reading `_runtimeConfig` as it is at
        /// call time, so friends' matches can be started from this screen.
        /// </summary>
        public FriendsRankingViewController CreateFriendsRankingViewController(){
            var go = _bundleViewPrefabs.LoadAsset("FriendsRankingView") as GameObject;
            var view = go.GetComponent<FriendsRankingView>();
            var rating = new Rating(_cacheCollection.PlayerCache, this, _analytics);
            var matchFactory = new MatchFactory(_asyncLoader, _externalRequestHandler, this, _itemAssetsFactory, _gameplayAssetsFactory,
                _gameplayParametersFactory, _analytics, _cacheCollection.PlayerCache, _cacheCollection.TutorialCache, _cacheCollection.OneTimeOfferCache,
                _cacheCollection.BagCache, _configCollection, _tourAssetsCollection, _runtimeConfig, _cacheCollection.PlayerShopCache, _coroutineWrapper,
                rating, _mainHubPresentRequester, _metagameShopClient, _clientFactory.CreateMetagameLeaguesClient(), _emojiAssetsFactory, _emojiAssetsCollection);

            // ProviderAssetsFactory reads from the same view-prefab bundle as the rest of this
            // class.
            var providerAssetsFactory = new ProviderAssetsFactory(_bundleViewPrefabs);

            // Friends ranking also gets the friends and battle-request clients, and the providers
            // list taken from a new sync client.
            return new FriendsRankingViewController(view, this, providerAssetsFactory, matchFactory, _clientFactory.CreateMetagamePictureClient(),
                _clientFactory.CreateFriendsClient(),
                _clientFactory.GetMetagameBattleRequestsClient(),
                _clientFactory.CreateMetagameSyncClient().Providers(),
                _cacheCollection.PlayerCache,
                _cacheCollection.PlayerInventoryCache,
                _configCollection.ItemsConfig,
                _tourAssetsCollection,
                _runtimeConfig, _coroutineWrapper,
                _asyncLoader,
                _wireframe
            );
        }

        public TutorialDialogViewController CreateTutorialDialogViewController() {
            var go = _bundleViewPrefabs.LoadAsset("TutorialDialogView") as GameObject;
            var view = go.GetComponent<TutorialDialogView>();

            return new TutorialDialogViewController(view);
        }

        public TutorialGoalViewController CreateTutorialGoalViewController() {
            var go = _bundleViewPrefabs.LoadAsset("TutorialGoalView") as GameObject;
            var view = go.GetComponent<TutorialGoalView>();

            return new TutorialGoalViewController(view);
        }

        /// <summary>
        /// The locked shop takes only its view. It is chosen in place of the full shop when the
        /// player has no matches, and always in the tutorial hub.
        /// </summary>
        private LockedShopViewController CreateLockedShopViewController() {
            var go = _bundleViewPrefabs.LoadAsset("LockedShopView") as GameObject;
            var view = go.GetComponent<LockedShopView>();

            return new LockedShopViewController(view);
        }

        /// <summary>
        /// The gem amount needed and the location string come from the caller; the rest is shared
        /// state and the shop client, gem and promotion factories.
        /// </summary>
        public GemsPromotionViewController CreateGemsPromotionViewController(int gemsNecessity, string location){
            var go = _bundleViewPrefabs.LoadAsset("GemsPromotionView") as GameObject;
            var view = go.GetComponent<GemsPromotionView>();

            return new GemsPromotionViewController(
                _analytics,
                this,
                _metagameShopClient,
                view,
                _cacheCollection.PlayerCache,
                _cacheCollection.PlayerShopCache,
                _configCollection.TourConfig,
                _shopGemsFactory,
                _gemsPromotionFactory,
                gemsNecessity,
                location);
        }
        
        /// <summary>
        /// Arena offer screen. It receives the shop cache, bags and tour configs, the coin, gem and
        /// bag factories, and the clock.
        /// </summary>
        public ShopArenaOfferViewController CreateShopArenaOfferViewController(){
            var go = _bundleViewPrefabs.LoadAsset("ShopArenaOfferView") as GameObject;
            var view = go.GetComponent<ShopArenaOfferView>();

            return new ShopArenaOfferViewController(view, _cacheCollection.PlayerShopCache, _configCollection.BagsConfig, _cacheCollection.PlayerShopCache, _shopCoinsFactory, _shopGemsFactory, _bagFactory, _configCollection.TourConfig, _clock);
        }

        private ShopCardsViewController CreateShopCardsViewController(){
            var go = _bundleViewPrefabs.LoadAsset("ShopCardsView") as GameObject;
            var view = go.GetComponent<ShopCardsView>();

            return new ShopCardsViewController(view, _itemAssetsFactory, _configCollection.ItemsConfig, _cacheCollection.PlayerInventoryCache, _cacheCollection.PlayerShopCache);
        }

        private ShopGemsViewController CreateShopGemsViewController(){
            var go = _bundleViewPrefabs.LoadAsset("ShopGemsView") as GameObject;
            var view = go.GetComponent<ShopGemsView>();

            // The gems tab reads packs from the shop cache and builds cells through the gem shop
            // factory.
            return new ShopGemsViewController(view, _cacheCollection.PlayerShopCache, _shopGemsFactory);
        }

        private ShopCoinsViewController CreateShopCoinsViewController(){
            var go = _bundleViewPrefabs.LoadAsset("ShopCoinsView") as GameObject;
            var view = go.GetComponent<ShopCoinsView>();

            return new ShopCoinsViewController(view, _shopCoinsFactory, _cacheCollection.PlayerShopCache);
        }

        private ShopBagsViewController CreateShopBagsViewController(){
            var go = _bundleViewPrefabs.LoadAsset("ShopBagsView") as GameObject;
            var view = go.GetComponent<ShopBagsView>();
            
            // The bags tab needs tour and bag configs plus the player cache besides the shop
            // cache.
            return new ShopBagsViewController(view, _shopBagsFactory, _cacheCollection.PlayerShopCache, _configCollection.TourConfig, _cacheCollection.PlayerCache, _configCollection.BagsConfig);
        }

        private ShopConsumableViewController CreateShopConsumablesViewController(){
            var go = _bundleViewPrefabs.LoadAsset("ShopConsumableView") as GameObject;
            var view = go.GetComponent<ShopConsumablesView>();

            // Consumables come from the item asset collection and factory, filtered by the items
            // config inside the controller.
            return new ShopConsumableViewController(view, _itemAssetsCollection, _itemAssetsFactory, _configCollection.ItemsConfig);
        }

        /// <summary>
        /// Uses a ShopGemsInfo like CreateGemsBuyPopupController, but with hasIcon true; the price
        /// string is passed on unchanged.
        /// </summary>
        public ShopBuyPopupController CreateCompleteWithGemsPopupController(ShopGemsInfo packInfo){
            return (CreateShopBuyPopup(packInfo.cellImage, packInfo.cellTitle, packInfo.cellReward, true, packInfo.cellPrice));
        }

        /// <summary>
        /// The n0 format adds group separators and drops decimals for a numeric price, e.g. 12500
        /// becomes "12,500" under an en-US culture; the current culture picks the separator. The
        /// icon flag is true.
        /// </summary>
        public ShopBuyPopupController CreateCoinsBuyPopupController(ShopCoinsInfo packInfo){
            return (CreateShopBuyPopup(packInfo.cellImage, packInfo.cellTitle, packInfo.cellReward, true, string.Format("{0:n0}", packInfo.cellPrice)));
        }

        /// <summary>
        /// Same pack data as CreateCompleteWithGemsPopupController but with hasIcon false, so the
        /// two gem popups differ only in that flag.
        /// </summary>
        public ShopBuyPopupController CreateGemsBuyPopupController(ShopGemsInfo packInfo){
            return (CreateShopBuyPopup(packInfo.cellImage, packInfo.cellTitle, packInfo.cellReward, false, packInfo.cellPrice));
        }

        /// <summary>
        /// Reuses the BagContentView prefab for the purchase popup, filled with the bag info's
        /// title, tour name, loot counts, image and price.
        /// </summary>
        public ShopBuyBagsPopupController CreateShopBuyBagsPopupController(ShopBagsInfo bagsInfo){
            var go = _bundleViewPrefabs.LoadAsset("BagContentView") as GameObject;
            var view = go.GetComponent<BagContentView>();
            return new ShopBuyBagsPopupController(view, bagsInfo.cellTitle, bagsInfo.tourName, bagsInfo.totalLoot, bagsInfo.rareNumber, bagsInfo.epicNumber, bagsInfo.cellImage, bagsInfo.cellPrice);
        }

        public DoubleLossOfferViewController CreateDoubleLossOfferViewController(string tourId){
            var go = _bundleViewPrefabs.LoadAsset("DoubleLossOfferView") as GameObject;
            var view = go.GetComponent<DoubleLossOfferView>();

            // The pending one-time offer is read from the cache now and passed in. The whole cache
            // collection is also handed over.
            return new DoubleLossOfferViewController(tourId, _cacheCollection.OneTimeOfferCache.GetOffer(), _metagameShopClient, _configCollection.TourConfig, _cacheCollection, this, _analytics, view);
        }

        /// <summary>
        /// Private, and called only from the wallet settings callbacks here. One sync client
        /// instance supplies both the client argument and its Providers() list.
        /// </summary>
        private SettingsViewController CreateSettingsViewController() {
            var go = _bundleViewPrefabs.LoadAsset("SettingsView") as GameObject;
            var view = go.GetComponent<SettingsView>();
            var syncClient = _clientFactory.CreateMetagameSyncClient();
            return new SettingsViewController(view, this, syncClient, syncClient.Providers(), _cacheCollection.PlayerCache, _appDelegate, _wireframe, _clientFactory.CreateMetagamePlayerClient());
        }

        /// <summary>
        /// The battle log gets replay and battle-log clients, the items config and LocalHash, so it
        /// can show and replay past matches.
        /// </summary>
        public BattleLogViewController CreateBattleLogViewController(){
            var go = _bundleViewPrefabs.LoadAsset("BattleLogView") as GameObject;
            var view = go.GetComponent<BattleLogView>();
            return new BattleLogViewController(view, _clientFactory.CreateReplayClient(), _clientFactory.CreateBattleLogClient(), this, _wireframe, _configCollection.ItemsConfig, _itemAssetsFactory, _cacheCollection.PlayerCache, _clock, _configCollection.LocalHash);
        }

        public LanguageSelectionViewController CreateLanguageSelectionViewController()
        {
            var go = _bundleViewPrefabs.LoadAsset("LanguageSelectionView") as GameObject;
            var view = go.GetComponent<LanguageSelectionView>();


            return new LanguageSelectionViewController(view);
        }

        public TutorialOverlayViewController CreateTutorialOverlayViewController() {
            var go = _bundleViewPrefabs.LoadAsset("TutorialOverlayView") as GameObject;
            var view = go.GetComponent<TutorialOverlayView>();


            return new TutorialOverlayViewController(view);
        }

        public LeagueDivisionsViewController CreateLeagueDivisionsViewController(){
            var go = _bundleViewPrefabs.LoadAsset("LeagueDivisionsView") as GameObject;
            var view = go.GetComponent<LeagueDivisionsView>();


            return new LeagueDivisionsViewController(view);
        }

        /// <summary>
        /// The league modal is looked up by the UI.CanvasView base type rather than a dedicated
        /// view class. The log lines bracket the asset load.
        /// </summary>
        public LeagueModalViewController CreateLeagueModalViewController()
        {
            Logger.Log("League create");
            var go = _bundleViewPrefabs.LoadAsset("LeagueModalView") as GameObject;
            Logger.Log("League created");
            var view = go.GetComponent<UI.CanvasView>();

            return new LeagueModalViewController(view);
        }

        public LeagueDivisionsPopupViewController CreateLeagueDivisionsPopupViewController(){
            var go = _bundleViewPrefabs.LoadAsset("LeagueDivisionsPopupView") as GameObject;
            var view = go.GetComponent<LeagueDivisionsPopupView>();


            return new LeagueDivisionsPopupViewController(view);
        }

        /// <summary>
        /// Shares the LeagueRankingPopupView prefab with
        /// CreateLeagueLastWeekRankingPopupViewController, but this controller also gets league and
        /// picture clients and the league cache.
        /// </summary>
        public LeagueCurrentRankingPopupViewController CreateLeagueCurrentRankingPopupViewController(){
            var go = _bundleViewPrefabs.LoadAsset("LeagueRankingPopupView") as GameObject;
            var view = go.GetComponent<LeagueRankingPopupView>();


            return new LeagueCurrentRankingPopupViewController(view, _clientFactory.CreateMetagameLeaguesClient(), _clientFactory.CreateMetagamePictureClient(), _cacheCollection.LeagueCache);
        }

        public LeagueRankingUpViewController CreateLeagueRankingUpViewController(){
            var go = _bundleViewPrefabs.LoadAsset("LeagueRankingUpView") as GameObject;
            var view = go.GetComponent<LeagueRankingUpView>();


            return new LeagueRankingUpViewController(view, _cacheCollection.LeagueCache);
        }

        /// <summary>
        /// Same prefab as the current-ranking popup, with a controller that takes only the view.
        /// </summary>
        public LeagueLastWeekPopupViewController CreateLeagueLastWeekRankingPopupViewController(){
            var go = _bundleViewPrefabs.LoadAsset("LeagueRankingPopupView") as GameObject;
            var view = go.GetComponent<LeagueRankingPopupView>();

            return new LeagueLastWeekPopupViewController(view);
        }

        /// <summary>
        /// Another reuse of BagContentView, here driven only by the given bag info, with no clients
        /// or caches.
        /// </summary>
        public BagRankingContentViewController CreateRankingBagPopupController(ShopBagsInfo info){
            var go = _bundleViewPrefabs.LoadAsset("BagContentView") as GameObject;
            var view = go.GetComponent<BagContentView>();
            return new BagRankingContentViewController(view, info);
        }

        public FriendsRankingDialogViewController CreateFriendsRankingDialogViewController()
        {
            var friendsRankingDialogGO = _bundleViewPrefabs.LoadAsset("FriendsRankingDialog") as GameObject;
            var friendsRankingDialogView = friendsRankingDialogGO.GetComponent<FriendsRankingDialogView>();
            return new FriendsRankingDialogViewController(friendsRankingDialogView);
        }

        public FriendsMatchStateCellViewController CreateFriendsMatchStateCellViewController()
        {
            var matchStateCellViewGO = _bundleViewPrefabs.LoadAsset("FriendsMatchStateCell") as GameObject;
            var matchStateCellView = matchStateCellViewGO.GetComponent<FriendsMatchStateCellView>();
            return new FriendsMatchStateCellViewController(matchStateCellView);
        }

        /// <summary>
        /// Shared by the three buy-popup methods above. Each call loads the popup prefab and passes
        /// the already-formatted price string through unchanged.
        /// </summary>
        private ShopBuyPopupController CreateShopBuyPopup(Sprite packImage, string packTitle, int packReward, bool hasIcon, string packPrice){
            var go = _bundleViewPrefabs.LoadAsset("ShopBuyPopupView") as GameObject;
            var view = go.GetComponent<ShopBuyPopupView>();

            return new ShopBuyPopupController(view, packImage, packTitle, packReward, hasIcon, packPrice);
        }

        /// <summary>
        /// Returns the prefab's component without Instantiate; used by both the onboarding and
        /// basic gameplay controllers.
        /// </summary>
        private GameplayBasicView CreateGameplayBasicView()
        {
            var basicView = _bundleViewPrefabs.LoadAsset("GameplayBasicView") as GameObject;
            var gameplayBasicView = basicView.GetComponent<GameplayBasicView>();
            return gameplayBasicView;
        }

        /// <summary>
        /// Each call adds a new serve-speed view clone; only the two gameplay screen builders use
        /// it.
        /// </summary>
        private ServeSpeedView CreateServeSpeedView(){
            var serveSpeedViewGO = _bundleViewPrefabs.LoadAsset("ServeSpeedView") as GameObject;
            return GameObject.Instantiate(serveSpeedViewGO).GetComponent<ServeSpeedView>();
        }

        /// <summary>
        /// Each call makes a new wallet controller over the wallet prefab. The hub and tour methods
        /// each create and wire their own.
        /// </summary>
        private WalletViewController CreateWalletViewController(){
            var go = _bundleViewPrefabs.LoadAsset("WalletView") as GameObject;
            var walletView = go.GetComponent<WalletView>();
            return new WalletViewController(walletView);
        }

        private ItemsMenuViewController CreateItemsViewController() {
            var go = _bundleViewPrefabs.LoadAsset("ItemsMenuView") as GameObject;
            var itemsView = go.GetComponent<ItemsMenuView>();
            // The regular items tab gets a player client, this factory, the full config collection
            // and the inventory, player and shop caches.
            return new ItemsMenuViewController(itemsView, _clientFactory.CreateMetagamePlayerClient(), this,
                _itemAssetsFactory, _configCollection, _cacheCollection.PlayerInventoryCache, _cacheCollection.PlayerCache, _cacheCollection.PlayerShopCache, _analytics);
        }

        private TutorialItemsMenuViewController CreateTutorialItemsMenuViewController() {
            var go = _bundleViewPrefabs.LoadAsset("ItemsMenuView") as GameObject;
            var itemsView = go.GetComponent<ItemsMenuView>();
            // The tutorial items tab takes the same arguments plus a tutorial client placed after
            // the player client.
            return new TutorialItemsMenuViewController(itemsView, _clientFactory.CreateMetagamePlayerClient(), _clientFactory.CreateTutorialClient(), this,
                _itemAssetsFactory, _configCollection, _cacheCollection.PlayerInventoryCache, _cacheCollection.PlayerCache, _cacheCollection.PlayerShopCache, _analytics);
        }
    }
