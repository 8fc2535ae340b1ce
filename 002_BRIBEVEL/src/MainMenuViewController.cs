/*
 * Runs the home tab of the tab bar. It builds the main menu view, keeps the bag slots in step with
 * the bag cache, and sends player taps to popups, bag-opening screens, league and battle-log
 * screens, and match or replay scenes. The constructor picks a tour and loads its arena at once.
 * Present installs the replay handler, subscribes to inventory and bag cache changes, fills the
 * view and spawns the character; Dismiss undoes the subscriptions and the character, and Destroy
 * also removes the arena. Bag actions call the bags client with success and error callbacks, log
 * analytics and animate currency from the tapped bag's position.
 */
using System;
using DesperateDevs.Utils;
using Facebook.Unity;
using Pitaya;
using SimpleJson;
using BRIBEVEL.Modules;
using UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuViewController : TabBarItemViewController<MainMenuView>, IMainMenuTabBarItemViewController, ITabBarItemViewController, IMainMenuTabBarItem, ITabBarItem
{
	/// <summary>
	/// Starts as the NullCurrencyAnimator built in the constructor so it holds an instance before
	/// SetCurrencyAnimator replaces it.
	/// </summary>
	private ICurrencyAnimator _currencyAnimator;
	private ViewControllerFactory _viewControllerFactory;
	private LocalGameplayMatchFactory _gameplayMatchFactory;
	private LocalClientServerFactory _localClientServerFactory;
	private LocalMatchFactory _localMatchFactory;
	private MatchFactory _matchFactory;
	private BagAssetsFactory _bagFactory;
	private TourAssetsFactory _tourAssetsFactory;
	private ItemAssetsFactory _itemAssetsFactory;
	private MetagameBagsClient _bagsClient;
	private ReplayClient _replayClient;
	private IMetagamePlayerCacheReadonly _playerCache;
	private IMetagameBagCacheReadonly _bagCache;
	private IPlayerInventoryCacheReadonly _inventoryCache;
	private IMetagamePlayerLeagueCacheReadonly _leagueCache;
	private TourAssetsCollection _tourAssetsCollection;
	private MetagameBagsConfig _bagsConfig;
	private MetagameTourConfig _tourConfig;
	private SceneWireframe _sceneWireframe;
	private CoroutineWrapper _coroutineWrapper;
	private ExternalRequestHandler _externalRequestHandler;
	private ITennisAnalytics _analytics;
	private MainMenuTabBarItemView _tabItemView;
	private GameObject _characterObject;
	private GameObject _mainMenuArena;
	/// <summary>
	/// Starts as an empty array and is refreshed from the deck each time the inventory cache
	/// reports a change.
	/// </summary>
	private string[] _itemIds;
	/// <summary>
	/// Cached by SetupView and reused by CantPlayCallback, so the message shows the same value the
	/// view was set up with.
	/// </summary>
	private string _highscore;
	/// <summary>
	/// Fixed once in the constructor; LoadStadium uses it to choose which arena to load.
	/// </summary>
	private string _tourIdToLoad;
	private string _localHash;
	protected SafeClock _clock;

	public MainMenuViewController (
			MainMenuView viewPrefab,
			ViewControllerFactory viewControllerFactory,
			LocalGameplayMatchFactory gameplayMatchFactory,
			LocalClientServerFactory localClientServerFactory,
			MatchFactory matchFactory,
			LocalMatchFactory localMatchFactory,
			TourAssetsFactory tourAssetsFactory,
			BagAssetsFactory bagFactory,
			ItemAssetsFactory itemAssetsFactory,
			MetagameBagsClient bagsClient,
			ReplayClient replayClient,
			IMetagamePlayerCacheReadonly playerCache,
			IMetagameBagCacheReadonly bagCache,
			IPlayerInventoryCacheReadonly inventoryCache,
			IMetagamePlayerLeagueCacheReadonly leagueCache,
			TourAssetsCollection tourAssetsCollection,
			MetagameBagsConfig bagsConfig,
			MetagameTourConfig tourConfig,
			CoroutineWrapper coroutineWrapper,
			ExternalRequestHandler externalRequestHandler,
			SceneWireframe sceneWireframe,
			ITennisAnalytics analytics,
			string localHash,
			SafeClock clock) : base(viewPrefab)
	{
		_currencyAnimator = new NullCurrencyAnimator ();

		_viewControllerFactory = viewControllerFactory;
		_gameplayMatchFactory = gameplayMatchFactory;
		_localClientServerFactory = localClientServerFactory;
		_matchFactory = matchFactory;
		_bagFactory = bagFactory;
		_localMatchFactory = localMatchFactory;
		_tourAssetsFactory = tourAssetsFactory;
		_itemAssetsFactory = itemAssetsFactory;
		_bagsClient = bagsClient;
		_replayClient = replayClient;
		_playerCache = playerCache;
		_bagCache = bagCache;
		_inventoryCache = inventoryCache;
		_leagueCache = leagueCache;
		_tourAssetsCollection = tourAssetsCollection;
		_tourConfig = tourConfig;
		_bagsConfig = bagsConfig;
		_coroutineWrapper = coroutineWrapper;
		_externalRequestHandler = externalRequestHandler;
		_sceneWireframe = sceneWireframe;
		_analytics = analytics;
		_localHash = localHash;
		_clock = clock;

		_itemIds = new string[]{};

		// Chooses the tour from the per-tour trophy counts and the coin balance in the player
		// cache at construction time; later changes to those values do not move the arena.
		var highestAffordableLockedTour = _tourConfig.GetHighestAffordableUnlockedTour (_playerCache.TrophiesPerTour, _playerCache.Coins);
		_tourIdToLoad = highestAffordableLockedTour.TourId;
		// The arena is loaded before Present ever runs, so it already exists when the tab is first
		// shown and is removed only in Destroy.
		LoadStadium ();
	}

	#region IViewController implementation
	public override void Present () 
	{
		// Both loading keys are dismissed because the menu can be reached from either loading
		// screen.
		_sceneWireframe.DismissLoading ("main_menu", null);
		_sceneWireframe.DismissLoading ("main_menu_or_rejoin_match", null);

		// A new ReplayRequestHandler replaces any earlier one on every Present, each with a
		// ReplayPlayer built from this controller's factories and caches.
		_externalRequestHandler.ReplayRequestHandler = new ReplayRequestHandler ();
		_externalRequestHandler.ReplayRequestHandler.SetReplayHandler (new ReplayPlayer (_sceneWireframe, _coroutineWrapper, _gameplayMatchFactory, _localClientServerFactory, _matchFactory, _viewControllerFactory, _tourAssetsCollection, _playerCache, _replayClient, _localHash));

		// Registered here and removed in Dismiss; method-group delegates compare equal by target
		// and method, so the matching Remove calls detach these same callbacks.
		_inventoryCache.AddCacheObserverCallback( PlayerCacheChanged );
		_bagCache.AddCacheObserverCallback(BagCacheChanged, true);

		// SetupView fills the view and bags before LoadCharacter replaces any previous character.
		SetupView ();
		LoadCharacter ();
	}

	public override void Dismiss () 
	{
		// Must mirror Present so that repeated Present/Dismiss cycles do not stack duplicate
		// observers.
		_inventoryCache.RemoveObserverCallback( PlayerCacheChanged );
		_bagCache.RemoveObserverCallback(BagCacheChanged);

		DestroyCharacter ();
	}

	public override void Destroy()
	{
		// The arena is destroyed only here and not in Dismiss, so it survives switching tabs.
		GameObject.Destroy (_mainMenuArena);
		DestroyCharacter ();

		base.Destroy ();
	}
	#endregion

	#region IMainMenuTabBarItemViewController implementation

	public void SetCurrencyAnimator (ICurrencyAnimator currencyAnimator)
	{
		_currencyAnimator = currencyAnimator;
	}

	public void SetupTabItemView(MainMenuTabBarItemView tabItemView)
	{
		_tabItemView = tabItemView;
	}

	#endregion

	protected void DestroyCharacter()
	{
		// Unity's bool conversion of GameObject is false for null and for destroyed objects, so
		// this is safe to call before any character exists.
		if (_characterObject) {
			GameObject.Destroy (_characterObject);
		}
	}

	public void PlayerCacheChanged(IPlayerInventoryCacheReadonly cache) 
	{
		// Ignores the cache argument and reads the injected inventory cache directly.
		_itemIds = _inventoryCache.Deck.ItemIds ();
	}

	/// <summary>
	/// Returns the screen width in canvas units. Example: a reference resolution of 1920x540 with
	/// matchWidthOrHeight 0.5 on a 2340x1080 screen gives scaleFactor 1080 / 540 = 2, so the result
	/// is 2340 / 2 = 1170.
	/// </summary>
	float ExpectedWidth()
	{
		float scaleFactor = 1f;

		// Needs a CanvasScaler on the view's grandparent; without one GetComponent returns null
		// and the next line throws.
		var canvasScaler = view.transform.parent.parent.GetComponent<CanvasScaler> ();
		// Above 0.1 the canvas is treated as matching height, otherwise as matching width.
		if (canvasScaler.matchWidthOrHeight > 0.1f) {
			scaleFactor = (Screen.height / canvasScaler.referenceResolution.y);
		} else {
			scaleFactor = (Screen.width / canvasScaler.referenceResolution.x);
		}

		return Screen.width / scaleFactor;
	}
		
	private void BagCacheChanged(IMetagameBagCacheReadonly cache) 
	{
		SetupAllBags ();
	}

	void SetupAllBags()
	{
		SetupMatchBags ();
		SetupVictoryBags();
		SetupFreeBags();
	}

	void SetupMatchBags()
	{
		MetagameMatchBag[] matchBagsToDisplay = _bagCache.MatchBags;

		// One cell per cached match bag; the view must have a cell for every index the cache
		// holds.
		for(int i = 0; i < matchBagsToDisplay.Length; ++i) {
			BagViewCell bagCellView = view.GetMatchBagViewAtIndex(i);

			if (matchBagsToDisplay [i].IsEmpty) {
				bagCellView.SetupEmptyLayout (delegate() {
					ClickEmptyMatchBag();
				});
			} else {
				var bagAssetsForType = _bagFactory.GetBagAssetsByType (matchBagsToDisplay [i].Type);
				long totalSecondsToOpenBag = _bagsConfig.GetTotalSecondsToOpen (matchBagsToDisplay [i].Type);
				MetagameBagState bagState = MetagameUtil.GetBagState(matchBagsToDisplay [i].IsEmpty, matchBagsToDisplay [i].UnlockAt, _clock);
				string tourBagString = "Tour " + _tourConfig.GetTourById (matchBagsToDisplay [i].TourId).TourNumber;
				// The for-loop variable is shared across iterations, so the lambdas capture this
				// per-iteration copy to keep the slot index they were built for.
				int indexCopy = i;

				// A new bag plays the animated locked layout once, and the bags client is told to
				// clear the flag so later refreshes use the plain layouts.
				if (matchBagsToDisplay [i].IsNew) {
					// The last argument is true only when the cache reports no bag already
					// unlocking.
					bagCellView.AnimateLockedLayout (bagAssetsForType.bagSprite, tourBagString, totalSecondsToOpenBag, () => { ClickLockedMatchBag(indexCopy); }, !_bagCache.IsAlreadyUnlocking ());
					_bagsClient.MarkBagNotNew (i);
				} else if (bagState == MetagameBagState.BAG_READY_TO_OPEN) {
					bagCellView.SetupLockedLayout (bagAssetsForType.bagSprite, tourBagString, totalSecondsToOpenBag, () => { ClickLockedMatchBag(indexCopy); }, !_bagCache.IsAlreadyUnlocking ());
				} else if (bagState == MetagameBagState.BAG_OPENING) {
					// The countdown delegate reads the cache by index on each call, so it follows
					// cache updates, and the finish callback switches the same cell to the
					// unlocked layout.
					bagCellView.SetupUnlockingLayout (bagAssetsForType.bagSprite, tourBagString, () => { ClickLockedMatchBag(indexCopy); }, () => {
						return MetagameUtil.SecondsToCollect(_bagCache.MatchBags[indexCopy].UnlockAt, _clock);
					}, () => {
						bagCellView.SetupUnlocked(bagAssetsForType.bagSprite, () => {
							OpenMatchBag(indexCopy);
						});
					});
				} else if (bagState == MetagameBagState.BAG_COLLECT) {
					bagCellView.SetupUnlocked (bagAssetsForType.bagSprite, () => {
						OpenMatchBag (indexCopy);
					});
				}
			}
		}
	}

	void SetupVictoryBags()
	{
		// Shows progress for the victory bag the cache reports as closest to opening, against the
		// configured victories needed.
		var victoryBag = _bagCache.ClosestToOpenVictoryBag();
		view.GetVictoryBagView().Setup(victoryBag.Victories, _bagsConfig.GetVictoryBagConfig().VictoriesToUnlock, victoryBag.UnlockAt, OpenVictoryBag, _clock);
	}

	void SetupFreeBags()
	{
		// The free bag cell gets both the nearest and the farthest unlock times from the cache.
		var closestFreeBag = _bagCache.ClosestToOpenFreeBag();
		MetagameFreeBag farthestFreeBag = _bagCache.FarthestToOpenFreeBag();

		view.GetFreeBagView().Setup(closestFreeBag.UnlockAt, farthestFreeBag.UnlockAt, OpenFreeBag, _clock);
	}

	void ChangePlayerName(bool isTutorial)
	{
		var changePlayerNameVc = _viewControllerFactory.CreateChangePlayerNameViewController();
		this.TabBarViewController.ViewController().PresentViewController(changePlayerNameVc);
	}

	public void SetupView()
	{
		// Read fresh on every SetupView, so the label and CantPlayCallback follow the stored
		// highscore.
		_highscore = new PlayerHighscore().GetHighscore().ToString();
		view.Setup(_highscore, ChangePlayerName, OpenRanking, OpenBattleLog, PlayCallback, CantPlayCallback);

		SetupPlayButtons();
		SetupAllBags();
		SetupLeagueButton();
	}

	void SetupPlayButtons()
	{
		view.EnablePlayButton();
		// With zero completed matches the play button is highlighted.
		if (_playerCache.TotalMatches == 0) 
		{
			view.CallAttentionToPlayButton();
		}
	}
		
	void PlayCallback()
	{
		_analytics.PressedPlayOnMainMenu ();

		// GameScene is made active before the tour selection controller is presented.
		_sceneWireframe.SetActiveScene ("GameScene");

		var tourSelectionVC = _viewControllerFactory.CreateTourSelectionViewController();
		_sceneWireframe.PresentViewController (tourSelectionVC);
	}

	void CantPlayCallback()
	{
		// Formats the localized message with the needed online highscore and the highscore cached
		// by SetupView, which registered this callback.
		var message = LocalizationManager.Instance.GetLocalizedString ("overlay_cant_play_message", new PlayerHighscore().GetNeedeOnlineHighscore (), _highscore);
		_sceneWireframe.ShowMessage (message);
	}

	/// <summary>
	/// Shows a recorded match: activates GameScene, shows a loading view, then loads the replay's
	/// tour scene additively.
	/// </summary>
	private void ReplayCallback (Replay replay)
	{
		_sceneWireframe.SetActiveScene ("GameScene");
		_sceneWireframe.PresentLoadingView ("loading");

		var tourAssets = _tourAssetsCollection.GetTourAssetsById (replay.MatchData.tourId);
		var sceneLoader = new SceneLoader (tourAssets.sceneName);
		sceneLoader.Load ((scene) => {
			_sceneWireframe.SetActiveScene (scene);

			// Runs on the coroutine wrapper with zero delay once the tour scene has loaded and
			// been made active.
			_coroutineWrapper.DispatchAsync (() => {
				MatchmakingData matchmakingData = _gameplayMatchFactory.CreateMatchmakingData(replay.MatchData);
				// The match data is rebuilt from the recorded game ids and seed, and the recorded
				// inputs are fed to the replay server match below.
				MatchData matchData = MatchDataFactory.CreateMatchData(matchmakingData, replay.MatchData.GameIds(), replay.MatchData.seed);
				// Server and client talk through one shared loopback, so the replay runs entirely
				// on the device.
				var loopback = _localClientServerFactory.CreateLoopback ();
				var router = _localClientServerFactory.CreateLocalGameplayMatchRouter (loopback);
				var matchServer = _localClientServerFactory.CreateReplayMatchServer (matchData, router);
				var client = _localClientServerFactory.CreateLocalGameplayClient (loopback);
				var gameplay = _matchFactory.CreateReplayServerMatch (matchData, replay.Inputs, matchServer);
				// The server gets its gameplay before the client connects and before ForceStart.
				matchServer.Gameplay = gameplay;

				client.ConnectAsSpectator (() => {
					Logger.Log ("BeforeJoin");
				}, (PrepareMatchMessage message) => 
				{
					// The first recorded profile's player id is the viewpoint. On exit the server
					// is cleaned up, the root scene becomes active, the tour scene is unloaded and
					// the main hub is presented.
					var sceneViewController = _matchFactory.CreateReplayClientMatch (replay.MatchData.profiles[0].playerId, matchData, client, _sceneWireframe, () => {
						matchServer.Cleanup();

						_sceneWireframe.PresentLoadingView("main_menu");

						_sceneWireframe.SetActiveScene(Framework.RootScene);

						_sceneWireframe.PresentLoadingView("scene_unload");
						sceneLoader.Unload(() => {
							_sceneWireframe.DismissLoading("scene_unload");
						});
						var mainHubVC = _viewControllerFactory.CreateMainHubViewController();
						_sceneWireframe.PresentViewController(mainHubVC);
					});
					_sceneWireframe.PresentViewController(sceneViewController);
					// Starts the match only after the client controller has been presented.
					matchServer.ForceStart ();
				}, (GameplayErrorMessage message) => {

					// A gameplay error during the spectator connection is turned into an exception
					// rather than a message to the player.
					throw new Exception( "Replay client didn't connect to server." );
				});
			  }, 0f);
		}, LoadSceneMode.Additive);
	}

	void OpenRanking(int index = 0)
	{
		// Stores the current position as the previous one before refreshing the button, so the
		// shown variation is recomputed from that stored value.
		_leagueCache.UpdatePreviousPosition();
		SetupLeagueButton();
		var leagueVc = _viewControllerFactory.CreateLeagueHubViewController();
		leagueVc.SetCloseCallback(() =>
		{
			leagueVc.DismissViewController();
			leagueVc.Destroy();
		});
		this.TabBarViewController.ViewController().PresentViewController(leagueVc);
		// Show runs after presenting, with the requested tab index, 0 by default.
		leagueVc.Show(index);
	}

	void OpenBattleLog()
	{
		var battleLogVc = _viewControllerFactory.CreateBattleLogViewController();
		battleLogVc.Setup (
			() => {
				battleLogVc.DismissViewController();
				battleLogVc.Destroy();
			},
			ReplayCallback
		);
		this.TabBarViewController.ViewController().PresentViewController (battleLogVc);
	}

	/// <summary>
	/// The OK button and the close action both dismiss and destroy the popup.
	/// </summary>
	protected void ShowGenericPopup(string title, string msg) 
	{
		var popupVc = _viewControllerFactory.CreateGenericPopupViewController();
		popupVc.Setup(title, msg);
		
		popupVc.SetupSingleButton(
			LocalizationManager.Instance.GetLocalizedString ("popup_button_ok"), 
			() => {
				popupVc.DismissViewController ();
				popupVc.Destroy ();
			},
			() => {
				popupVc.DismissViewController ();
				popupVc.Destroy ();
			});
		
		this.TabBarViewController.ViewController().PresentViewController (popupVc);
	}

	protected void ClickEmptyMatchBag()
	{
		var genericMessage = LocalizationManager.Instance.GetLocalizedString ("overlay_empty_match_bag");
		_sceneWireframe.ShowMessage (genericMessage);
	}

	void ClickLockedMatchBag(int index) 
	{
		var matchBagToDisplay = _bagCache.MatchBags [index];
		var bagContentVc = _viewControllerFactory.CreateBagContentViewController ();

		var bagAssetsForType = _bagFactory.GetBagAssetsByType (matchBagToDisplay.Type);
		long totalSecondsToOpenBag = _bagsConfig.GetTotalSecondsToOpen (matchBagToDisplay.Type);
		MetagameBagState bagState = MetagameUtil.GetBagState(matchBagToDisplay.IsEmpty, matchBagToDisplay.UnlockAt, _clock);
		// Builds the tour label from a localized template, lowercases it, then uppercases the
		// first letter.
		string tourBagString = LocalizationManager.Instance.GetLocalizedString ("tour_label", _tourConfig.GetTourById (matchBagToDisplay.TourId).TourNumber).ToLower ().UppercaseFirst ();

		BagCellInfo bagCellInfo = new BagCellInfo (
			matchBagToDisplay.IsEmpty, 
			bagAssetsForType.bagSprite, 
			tourBagString, 
			matchBagToDisplay.UnlockAt, 
			totalSecondsToOpenBag,
			LocalizationManager.Instance.GetLocalizedString (matchBagToDisplay.NameKey),
			matchBagToDisplay.TourId
		);

		// Confirming closes the content screen and then tries to force-open the bag at the same
		// index; cancelling only closes it.
		bagContentVc.Setup (bagCellInfo, _bagsConfig.GetMatchBagConfigWithType (matchBagToDisplay.Type), index, _bagCache.IsAlreadyUnlocking (), 
			() => {
				bagContentVc.DismissViewController();
				bagContentVc.Destroy();
				ForceOpenMatchBag(index);
		}, () => {
			bagContentVc.DismissViewController();
			bagContentVc.Destroy();
		});
		
		this.TabBarViewController.ViewController().PresentViewController (bagContentVc);
	}

	public void OpenVictoryBag()
	{
		// With no victory chest available it shows an overlay quoting the victories needed
		// instead.
		if (_bagCache.AvailableVictoryChests() > 0) 
		{
			CreateBagOpenViewController(MetagameBagType.Victory, delegate(BagOpenViewController bagOpenVc) 
			{
				// The collect request is sent before the bag-open screen is presented on the last
				// line of this block; the prize is shown from the success callback.
				_bagsClient.CollectVictoryChest(delegate(MetagameBagPrize prize) 
				{
					_analytics.OpenVictoryBag(prize.SoftCurrency, prize.HardCurrency, prize.Items);
					bagOpenVc.ShowPrize (prize, () => 
					{
						bagOpenVc.DismissViewController();
						bagOpenVc.Destroy();

						if (prize.SoftCurrency > 0)
						{
							// Animation starts from the cached balance minus the prize, e.g. 150
							// cached coins and a 50-coin prize count up from 100 by 50.
							_currencyAnimator.RunCoinsAnimation (_playerCache.Coins - prize.SoftCurrency, prize.SoftCurrency, view.GetVictoryBagView().transform.position);
						}
						if (prize.HardCurrency > 0)
						{
							_currencyAnimator.RunGemsAnimation (_playerCache.Gems - prize.HardCurrency, prize.HardCurrency, view.GetVictoryBagView().transform.position);
						}
					});

				}, delegate( string errorCode, JsonObject data ) 
				{
					// On error the bag-open screen is dismissed and a popup shows the server error
					// code.
					bagOpenVc.DismissViewController();

					ShowGenericPopup(
						LocalizationManager.Instance.GetLocalizedString ("popup_iap_response_error_description"), 
						errorCode);
				});

				this.TabBarViewController.ViewController().PresentViewController(bagOpenVc);
			});
		} 
		else 
		{
			// Formats the overlay with the configured victories needed to unlock.
			var genericMessage = LocalizationManager.Instance.GetLocalizedString ("overlay_victory_bag", _bagsConfig.GetVictoryBagConfig().VictoriesToUnlock);
			_sceneWireframe.ShowMessage (genericMessage);
		}
	}

	public void OpenFreeBag()
	{
		if (_bagCache.AvailableFreeChests() > 0) 
		{
			CreateBagOpenViewController(MetagameBagType.Free, delegate(BagOpenViewController bagOpenVc) 
			{
				_bagsClient.CollectFreeChest(delegate(MetagameBagPrize prize) 
				{
					// Same flow as OpenVictoryBag, with the free-chest request and the free bag
					// cell's position for the animation.
					_analytics.OpenFreeBag(prize.SoftCurrency, prize.HardCurrency, prize.Items);
					bagOpenVc.ShowPrize (prize, () => 
					{
						bagOpenVc.DismissViewController();
						bagOpenVc.Destroy();

						if (prize.SoftCurrency > 0)
						{
							_currencyAnimator.RunCoinsAnimation (_playerCache.Coins - prize.SoftCurrency, prize.SoftCurrency, view.GetFreeBagView().transform.position);
						}
						if (prize.HardCurrency > 0)
						{
							_currencyAnimator.RunGemsAnimation (_playerCache.Gems - prize.HardCurrency, prize.HardCurrency, view.GetFreeBagView().transform.position);
						}
					});

				}, delegate( string errorCode, JsonObject data ) 
				{
					bagOpenVc.DismissViewController();

					ShowGenericPopup(
						LocalizationManager.Instance.GetLocalizedString ("popup_iap_response_error_title"), 
						errorCode);
				});

				this.TabBarViewController.ViewController().PresentViewController(bagOpenVc);
			});
		} 
		else 
		{
			// ClaimInterval is divided by 3600 for the message, e.g. 14400 becomes 4.
			var genericMessage = LocalizationManager.Instance.GetLocalizedString ("overlay_sponsor_bag", ((_bagsConfig.GetFreeBagConfig().ClaimInterval)/3600));
			_sceneWireframe.ShowMessage (genericMessage);
		}
	}

	protected void LoadStadium()
	{
		// Moved into the root scene so the arena stays there whatever scene is active.
		_mainMenuArena = _tourAssetsFactory.GetMainMenuArena (_tourIdToLoad);
		SceneManager.MoveGameObjectToScene(_mainMenuArena, Framework.RootScene);
	}

	protected void LoadCharacter()
	{
		// Asks for the character prefab matching the deck's current item ids; the old character is
		// destroyed only after the new one is obtained.
		var currentCharacterPrefab = _itemAssetsFactory.GetCharacterPrefab(_inventoryCache.Deck.ItemIds() );
		DestroyCharacter();
		_characterObject = currentCharacterPrefab;
		// Placed in the root scene, like the arena, rather than in the active scene.
		SceneManager.MoveGameObjectToScene(_characterObject, Framework.RootScene);
	}

	Sprite IMainMenuTabBarItem.GetIcon ()
	{
		return view.GetIcon();
	}

	string ITabBarItem.GetName ()
	{
		// The tab label is looked up through LocalizationManager on every call.
		return LocalizationManager.Instance.GetLocalizedString ("tab_home_label");
	}

	protected void OpenMatchBag(int index)
	{
		// The bag is read from the cache by index when opening starts.
		MetagameMatchBag matchBag = _bagCache.MatchBags [index];

		CreateBagOpenViewController(matchBag.Type , delegate(BagOpenViewController bagOpenVc)
		{
			string bagType = matchBag.Type;
			string tour = matchBag.TourId;
			long initialSeconds = _bagsConfig.GetMatchBagConfigWithType (matchBag.Type).SecondsToOpen;
			// A bag not yet started reports its full configured time; otherwise the seconds left
			// until UnlockAt. Example: 3600 configured with 900 left gives 900.
			long secondsRemaining = matchBag.GetBagState(_clock) == MetagameBagState.BAG_READY_TO_OPEN ? initialSeconds : MetagameUtil.SecondsToCollect(matchBag.UnlockAt, _clock);

			// The false flag asks for a normal collect, as opposed to the gem-paid force open in
			// ForceOpenMatchBag.
			_bagsClient.CollectBagPrize(index, false, delegate(MetagameBagPrize prize, int gemsSpent) 
			{
				_analytics.IncrementOpenedMatchBagCount();
				_analytics.OpenBag(bagType, tour, prize.HardCurrency, prize.SoftCurrency, prize.Items, MetagameUtil.GetNewAcquiredCardsOnAddedDeck(_inventoryCache, prize.Items), secondsRemaining, initialSeconds);
				bagOpenVc.ShowPrize (prize, () => 
				{
					bagOpenVc.DismissViewController();
					bagOpenVc.Destroy();

					if (prize.SoftCurrency > 0)
					{
						_currencyAnimator.RunCoinsAnimation (_playerCache.Coins - prize.SoftCurrency, prize.SoftCurrency, view.GetMatchBagViewAtIndex(index).transform.position);
					}
					if (prize.HardCurrency > 0)
					{
						_currencyAnimator.RunGemsAnimation (_playerCache.Gems - prize.HardCurrency, prize.HardCurrency, view.GetMatchBagViewAtIndex(index).transform.position);
					}
				});

			}, delegate( string errorCode, JsonObject data ) 
			{
				bagOpenVc.DismissViewController();

				ShowGenericPopup(
					LocalizationManager.Instance.GetLocalizedString ("popup_iap_response_error_title"), 
					errorCode);
			}, _clock);

			this.TabBarViewController.ViewController().PresentViewController(bagOpenVc);
		});
	}

	protected void ForceOpenMatchBag(int index)
	{
		MetagameMatchBag matchBag = _bagCache.MatchBags [index];
		string bagType = matchBag.Type;
		string tour = matchBag.TourId;
		long initialSeconds = _bagsConfig.GetMatchBagConfigWithType (matchBag.Type).SecondsToOpen;
		long secondsRemaining = matchBag.GetBagState(_clock) == MetagameBagState.BAG_READY_TO_OPEN ? initialSeconds : MetagameUtil.SecondsToCollect(matchBag.UnlockAt, _clock);
		// The gem price is computed from the bag's state, UnlockAt and type config at the moment
		// of the tap.
		int gemsPriceToForceOpen = MetagameUtil.GetGemsAmountToForceOpen (matchBag.GetBagState(_clock), matchBag.UnlockAt, _bagsConfig.GetMatchBagConfigWithType (matchBag.Type), _clock);

		// This balance check runs locally before any request; the server reports the gems it
		// actually charged as gemsSpent.
		if(_playerCache.Gems >= gemsPriceToForceOpen) 
		{
			CreateBagOpenViewController(matchBag.Type, delegate(BagOpenViewController bagOpenVc) 
			{
				_bagsClient.CollectBagPrize(index, true, delegate(MetagameBagPrize prize, int gemsSpent) 
				{
					_analytics.IncrementOpenedMatchBagCount();
					_analytics.BuyBagForcedOpen(bagType, gemsPriceToForceOpen, "Menu");
					_analytics.OpenBag(bagType, tour, prize.HardCurrency, prize.SoftCurrency, prize.Items, MetagameUtil.GetNewAcquiredCardsOnAddedDeck(_inventoryCache, prize.Items), secondsRemaining, initialSeconds);
					_analytics.BuyOpenBagNow(bagType, tour, secondsRemaining, initialSeconds, gemsSpent, _bagCache.IsAnotherAlreadyUnlocking(index));
					// A gem variation is logged only when the server reports a positive spend.
					if (gemsSpent > 0) 
					{
						_analytics.GemsVariation(-gemsSpent, "ForceOpenMatchBag");
					}

					bagOpenVc.ShowPrize (prize, () => 
					{
						bagOpenVc.DismissViewController();
						bagOpenVc.Destroy();

						if (prize.SoftCurrency > 0)
						{
							_currencyAnimator.RunCoinsAnimation (_playerCache.Coins - prize.SoftCurrency, prize.SoftCurrency, view.GetMatchBagViewAtIndex(index).transform.position);
						}
						if (prize.HardCurrency > 0)
						{
							_currencyAnimator.RunGemsAnimation (_playerCache.Gems - prize.HardCurrency, prize.HardCurrency, view.GetMatchBagViewAtIndex(index).transform.position);
						}
					});

				}, delegate( string errorCode, JsonObject data ) 
				{
					bagOpenVc.DismissViewController();
					// A server failure logs both cancel events with reason ServerError before
					// showing the error popup.
					_analytics.CancelBuyOpenBagNow(bagType, tour, secondsRemaining, initialSeconds, gemsPriceToForceOpen, _bagCache.IsAnotherAlreadyUnlocking(index), "ServerError");
					_analytics.CancelBuyBagForcedOpen(bagType, gemsPriceToForceOpen, "ServerError", "Menu");

					ShowGenericPopup(
						LocalizationManager.Instance.GetLocalizedString ("popup_iap_response_error_title"), 
						errorCode);
				}, _clock);

				this.TabBarViewController.ViewController().PresentViewController(bagOpenVc);
			});
		}
		else 
		{
			// Not enough gems logs both cancel events with reason NotEnoughGems and offers the
			// gems promotion for the same price.
			_analytics.CancelBuyBagForcedOpen(bagType, gemsPriceToForceOpen, "NotEnoughGems", "Menu");
			_analytics.CancelBuyOpenBagNow(bagType, tour, secondsRemaining, initialSeconds, gemsPriceToForceOpen, _bagCache.IsAnotherAlreadyUnlocking(index), "NotEnoughGems");
			ShowGemsPromotionPopup(gemsPriceToForceOpen);
		}
	}

	protected void ShowGemsPromotionPopup(int gemsPriceToForceOpen)
	{
		var popupVc = _viewControllerFactory.CreateGemsPromotionViewController(gemsPriceToForceOpen, "Menu");
		popupVc.SetupCallbacks(
			delegate
			{
				popupVc.DismissViewController();
				popupVc.Destroy();
			},
			delegate(ShopGemsInfo gemsInfo)
			{
				// A gems purchase from the promotion logs the reward as a positive gem variation;
				// the third callback does nothing.
				_analytics.GemsVariation(gemsInfo.cellReward, "GemsPromotionForBagForceOpen");
			},
			delegate{}
		);
		this.TabBarViewController.ViewController().PresentViewController(popupVc);
	}

	private void CreateBagOpenViewController(string type, Action<BagOpenViewController> completion) 
	{
		var bagOpenVc = _viewControllerFactory.CreateBagOpenViewController ();
		bagOpenVc.SetupBag(type);

		// The completion runs at once, so callers issue their collect request before presenting
		// the screen.
		completion (bagOpenVc);
	}

	void SetupLeagueButton () 
	{
		// Shows current minus previous league position, e.g. current 5 and previous 8 gives -3.
		view.SetLeaguePositionVariation (_leagueCache.PlayerCurrentPosition() - _leagueCache.PlayerPreviousPosition());
	}
}
