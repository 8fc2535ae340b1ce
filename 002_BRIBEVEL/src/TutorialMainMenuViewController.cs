/*
 * Runs the main menu during the onboarding tutorial. It builds on the regular main-menu controller
 * and, on each call, asks the gameplay tutorial client for the current tutorial and step. That
 * answer decides whether play is enabled, what gets highlighted, and which flows open bags.
 * Present registers cache observers, builds the view through cwb and queues the hub's loaded
 * state; Dismiss removes those observers and the character. Pressing play either loads the first
 * tour's scene additively for the onboarding match or, in the wrap-up step, shows tour selection.
 * While the upgrade tutorial is at step 0, bag taps use tutorial-specific opening flows; otherwise
 * they go to the base class. These flows end by asking the hub to re-check the tutorial step.
 */
using UnityEngine;
using System;
using BRIBEVEL.Modules;
using SimpleJson;
using DesperateDevs.Utils;
using UnityEngine.SceneManagement;

public class TutorialMainMenuViewController : MainMenuViewController, IMetagameTutorialViewController
{
	/// <summary>
	/// Always a NullCurrencyAnimator, assigned in the constructor; the bag-opening flows send their
	/// coin and gem animations through it.
	/// </summary>
	ICurrencyAnimator _currencyAnimator;

	ViewControllerFactory _viewControllerFactory;

	BagAssetsFactory _bagFactory;
	MetagameBagsClient _bagsClient;

	IMetagamePlayerCacheReadonly _playerCache;
	IMetagameBagCacheReadonly _bagCache;
	IPlayerInventoryCacheReadonly _inventoryCache;

	TourAssetsCollection _tourAssetsCollection;
	MetagameBagsConfig _bagsConfig;
	MetagameTourConfig _tourConfig;

	SceneWireframe _sceneWireframe;

	ITennisAnalytics _analytics;

	LocalMatchFactory _localMatchFactory;

	GameplayTutorialClient _gameplayTutorial;

	/// <summary>
	/// Assigned in Present by casting the tab bar's view controller. Every highlight, overlay and
	/// tutorial-step check goes through it, so those methods depend on Present having run.
	/// </summary>
	TutorialMainHubViewController _hub;

	CoroutineWrapper _coroutineWrapper;

    /// <summary>
    /// Forwards most dependencies to the base, with null in three argument slots, and keeps its own
    /// copies of those the tutorial flows read. gameplayTutorial is stored only here. clock is
    /// handed to the base and not stored by this class.
    /// </summary>
    public TutorialMainMenuViewController(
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
		GameplayTutorialClient gameplayTutorial,
		IMetagamePlayerCacheReadonly playerCache,
		IMetagameBagCacheReadonly bagCache,
		IPlayerInventoryCacheReadonly inventoryCache,
		IMetagamePlayerLeagueCacheReadonly leagueCache,
		TourAssetsCollection tourAssetsCollection,
		MetagameBagsConfig bagsConfig,
		MetagameTourConfig tourConfig,
		CoroutineWrapper coroutineWrapper,
		SceneWireframe sceneWireframe,
		ITennisAnalytics analytics,
		SafeClock clock
	) : base (viewPrefab, viewControllerFactory, gameplayMatchFactory, localClientServerFactory, matchFactory, localMatchFactory, tourAssetsFactory, bagFactory, itemAssetsFactory, bagsClient, null, playerCache, bagCache, inventoryCache, leagueCache, tourAssetsCollection, bagsConfig, tourConfig, coroutineWrapper, null, sceneWireframe, analytics, null, clock)
    {
    	_currencyAnimator = new NullCurrencyAnimator();

		_viewControllerFactory = viewControllerFactory;

		_bagFactory = bagFactory;
		_bagsClient = bagsClient;

		_playerCache = playerCache;
		_bagCache = bagCache;
		_inventoryCache = inventoryCache;

		_tourAssetsCollection = tourAssetsCollection;
		_tourConfig = tourConfig;
		_bagsConfig = bagsConfig;

		_sceneWireframe = sceneWireframe;
		_analytics = analytics;

		_gameplayTutorial = gameplayTutorial;
		_localMatchFactory = localMatchFactory;

		_coroutineWrapper = coroutineWrapper;
    }

    public override void Present()
	{
		// Dismisses loading views by key; "main_menu" is the key StartLocalMatch presents when its
		// match callback tears the match down.
		_sceneWireframe.DismissLoading("main_menu");
		_sceneWireframe.DismissLoading("main_menu_or_rejoin_match");
		// The cast throws if the tab bar's controller is not a TutorialMainHubViewController. It
		// must run before SetupView, which uses _hub.
		_hub = (TutorialMainHubViewController)TabBarViewController.ViewController();

        // Observers are added here and removed in Dismiss using the same method groups, so the
        // registration and removal pair up.
        _inventoryCache.AddCacheObserverCallback(PlayerCacheChanged);
        _bagCache.AddCacheObserverCallback(BagCacheChanged, true);

        SetupView();
        // SetLoaded is queued through the coroutine wrapper instead of being called inline, after
        // the view has been set up.
        _coroutineWrapper.DispatchAsync(() => {
			_hub.SetLoaded();
        });
        LoadCharacter();
	}

	public override void Dismiss()
	{
		_inventoryCache.RemoveObserverCallback(PlayerCacheChanged);
		_bagCache.RemoveObserverCallback(BagCacheChanged);
        DestroyCharacter();
	}

	/// <summary>
	/// Ignores the passed cache and rebuilds every bag cell from _bagCache.
	/// </summary>
	void BagCacheChanged(IMetagameBagCacheReadonly cache)
	{
        SetupAllBags();
	}

	/// <summary>
	/// Sets the play button for the current tutorial. For example, the match tutorial at step 0
	/// highlights and enables play, and any later step disables it. Wrap-up enables play only at
	/// step 1. FINISHED and the startup tutorial enable it; any other tutorial disables it.
	/// </summary>
	public void SetupTutorialStep()
	{
		Tutorials tutorial = _gameplayTutorial.GetCurrentTutorial();
		switch(tutorial)
		{
			case Tutorials.GAMEPLAY_STARTUP_TUTORIAL:
				cwb.EnablePlayButton();
			break;

			case Tutorials.METAGAME_UPGRADE_TUTORIAL:
				cwb.DisablePlayButton();
                // The bag is highlighted only at upgrade step 0, the same step at which
                // ClickLockedMatchBag and OpenMatchBag switch to their tutorial flows.
                if(_gameplayTutorial.GetTutorialStep(Tutorials.METAGAME_UPGRADE_TUTORIAL) == 0)
					HighlightBag();
			break;

			case Tutorials.GAMEPLAY_MATCH_TUTORIAL:
				if(_gameplayTutorial.GetTutorialStep(Tutorials.GAMEPLAY_MATCH_TUTORIAL) == 0)
                {
					HighlightPlayButton();
                    cwb.EnablePlayButton();
                }
				else
					cwb.DisablePlayButton();
			break;

			case Tutorials.METAGAME_WRAPUP_TUTORIAL:
				if(_gameplayTutorial.GetTutorialStep(Tutorials.METAGAME_WRAPUP_TUTORIAL) == 1)
                {
					HighlightPlayButton();
                    cwb.EnablePlayButton();
                }
				else
					cwb.DisablePlayButton();
			break;

			case Tutorials.FINISHED:
				cwb.EnablePlayButton();
			break;

			default:
				cwb.DisablePlayButton();
            break;
		}
	}

    void HighlightBag()
    {
		// The overlay points are offsets from bag cell 0. For a bag at (100, 200, 0) they are (85,
		// 180, 0) and (150, 150, 0), with a scale of (1.1, 1.35).
		Vector3 p = cwb.GetBagPosition(0);
		_hub.HighlightPositionWithOverlay(p + new Vector3(-15.0f, -20.0f), p + new Vector3(50.0f, -50.0f), new Vector2(1.1f, 1.35f));
	}

	void HighlightPlayButton()
	{
		Vector3 p = cwb.GetPlayButtonPosition();
		_hub.HighlightPositionWithOverlay(p + new Vector3(0.0f, 50.0f), p + new Vector3(75.0f, 50.0f), new Vector2(1.0f, 1.0f));
	}

	void SetupView()
	{
        // The highscore is read from a new PlayerHighscore. PlayCallback is passed as the fifth
        // argument and an empty lambda as the last.
        cwb.Setup(new PlayerHighscore().GetHighscore().ToString(), null, null, null, PlayCallback, () => {});
        cwb.HideUITillAfter1stMatch();

		// SetupPlayButtons enables play regardless of tutorial state; only SetupTutorialStep
		// disables it for particular steps.
		SetupPlayButtons();
		SetupAllBags();

		var tutorialState = _gameplayTutorial.GetCurrentTutorial();
		// The lost-match flag is set when the onboarding match callback runs before the match
		// tutorial is finished; the try-again popup clears it.
		if(tutorialState == Tutorials.GAMEPLAY_MATCH_TUTORIAL && _gameplayTutorial.GetLostTutorialMatch())
			DisplayTryAgainPopup();
        else if(tutorialState == Tutorials.METAGAME_WRAPUP_TUTORIAL)
		{
			// In wrap-up the overlay is removed. At step 0 the name popup appears, and closing it
			// triggers the hub's step check.
			_hub.DismissOverlay();
			if(_gameplayTutorial.GetTutorialStep(Tutorials.METAGAME_WRAPUP_TUTORIAL) == 0)
				DisplayChangeNamePopup();
		}
	}

	/// <summary>
	/// Acts in only two cases; any other press only logs analytics and dismisses the overlay.
	/// FINISHED also opens tour selection if the wrap-up step still reads 1.
	/// </summary>
	void PlayCallback()
	{
		_analytics.PressedPlayOnMainMenu();
		_hub.DismissOverlay();
		var tutorialState = _gameplayTutorial.GetCurrentTutorial();
		if(tutorialState == Tutorials.GAMEPLAY_MATCH_TUTORIAL && _gameplayTutorial.GetTutorialStep(Tutorials.GAMEPLAY_MATCH_TUTORIAL) == 0)
			StartLocalMatch();
		else if((tutorialState == Tutorials.METAGAME_WRAPUP_TUTORIAL || tutorialState == Tutorials.FINISHED) && _gameplayTutorial.GetTutorialStep(Tutorials.METAGAME_WRAPUP_TUTORIAL) == 1)
 		{
			TutorialTourSelectionViewController tourSelectionVc = _viewControllerFactory.CreateTutorialTourSelectionViewController();
			_sceneWireframe.PresentViewController(tourSelectionVc);
			// Starts on the last tour index, for example 4 when there are five tours, then
			// animates back to the practice tours. Wrap-up step 1 is finished only when that
			// animation completes.
			tourSelectionVc.View().SetCurrentTour(_tourConfig.GetTours().Count - 1);
			tourSelectionVc.View().AnimateBackTo(_tourConfig.GetPracticeTours(), ()=>{
				_gameplayTutorial.FinishTutorialStep(Tutorials.METAGAME_WRAPUP_TUTORIAL, 1, null);
				});
		}
	}

	/// <summary>
	/// Each loading key is dismissed at a different point: "scene_load" once the scene has loaded,
	/// "loading" once the match controller is presented.
	/// </summary>
	void StartLocalMatch()
	{
		_sceneWireframe.PresentLoadingView("loading");
		_sceneWireframe.PresentLoadingView("scene_load");

		// Tour index 0 is used as the tutorial tour, so an empty tour list throws here.
		var tutorialTour = _tourConfig.GetTours()[0];

		var tourId = tutorialTour.TourId;
		var sceneName = _tourAssetsCollection.GetSceneNameById(tourId);
		SceneLoader sceneLoader = new SceneLoader(sceneName);

		// The additive load keeps the root UI scene loaded. The active scene is switched to the
		// match scene now and back to RootScene after unload.
		sceneLoader.Load((Scene scene) => 
		{
			_sceneWireframe.SetActiveScene(scene);
			_sceneWireframe.DismissLoading("scene_load");

			// The first callback tears the match down and returns to a new tutorial hub. The
			// second receives the match controller, presents it and clears "loading".
			_localMatchFactory.CreateOnboardFullLocalMatch(()=>
			{
				// A loss is inferred when the match tutorial is still unfinished at this point;
				// SetupView then shows the try-again popup.
				if (!_gameplayTutorial.FinishedTutorial(Tutorials.GAMEPLAY_MATCH_TUTORIAL)) _gameplayTutorial.SetLostTutorialMatch(true);

				_sceneWireframe.PresentLoadingView("main_menu");
				_sceneWireframe.PresentLoadingView("scene_unload");

				sceneLoader.Unload(()=>{
					_sceneWireframe.SetActiveScene(UI.Framework.RootScene);
					_sceneWireframe.DismissLoading("scene_unload");
				});

				// The new hub is presented without waiting for the unload; the unload callback
				// restores the root scene separately.
				TutorialMainHubViewController hubVc = _viewControllerFactory.CreateTutorialMainHubViewController();
				_sceneWireframe.PresentViewController(hubVc);
			},
			(controller) =>
			{
				_sceneWireframe.PresentViewController(controller);
				_sceneWireframe.DismissLoading("loading");
			});
		}, UnityEngine.SceneManagement.LoadSceneMode.Additive);
	}

	void SetupPlayButtons()
	{
		cwb.EnablePlayButton();
		cwb.CallAttentionToPlayButton();
	}

    void SetupAllBags()
    {
    	SetupMatchBags();
    }

    /// <summary>
    /// Chooses each cell's layout in order: empty, then new (animated locked), then ready to open
    /// (locked), then opening (countdown), then collect (unlocked). A state matching none of these
    /// leaves the cell unchanged.
    /// </summary>
    void SetupMatchBags()
	{
		var cache = _bagCache;
		MetagameMatchBag[] bags = cache.MatchBags;
		for(int i = 0; i < bags.Length; i++)
		{
			BagViewCell bagCellView = cwb.GetMatchBagViewAtIndex(i);

			if(bags[i].IsEmpty)
			{
				bagCellView.SetupEmptyLayout(ClickEmptyMatchBag);
				continue;
			}

			MetagameBagAssets asset = _bagFactory.GetBagAssetsByType(bags[i].Type);
			long totalSeconds = _bagsConfig.GetTotalSecondsToOpen(bags[i].Type);

			// Computed for every non-empty bag, but the IsNew branch below ignores it.
			MetagameBagState state = MetagameUtil.GetBagState(bags[i].IsEmpty, bags[i].UnlockAt, _clock);

			// Unlocalized label; a TourNumber of 3 gives "Tour 3".
			string bagNumber = string.Format("Tour {0}", _tourConfig.GetTourById(bags[i].TourId).TourNumber);

			// The for-loop variable is shared across iterations, so the lambdas capture this copy
			// to keep their own bag index.
			int indexCopy = i;
			if(bags[i].IsNew)
			{
				// The last argument is true only when the cache reports that no bag is already
				// unlocking.
				bagCellView.AnimateLockedLayout(asset.bagSprite, bagNumber, totalSeconds, ()=>ClickLockedMatchBag(indexCopy), !cache.IsAlreadyUnlocking());
				// The server is told the bag is no longer new, with no callback, so the animation
				// runs only on this pass for that bag.
				_bagsClient.MarkBagNotNew(i, null);
			}
			else if(state == MetagameBagState.BAG_READY_TO_OPEN)
				bagCellView.SetupLockedLayout(asset.bagSprite, bagNumber, totalSeconds, ()=>ClickLockedMatchBag(indexCopy), !cache.IsAlreadyUnlocking());
			else if(state == MetagameBagState.BAG_OPENING)
				bagCellView.SetupUnlockingLayout(asset.bagSprite, bagNumber, ()=>ClickLockedMatchBag(indexCopy), ()=>MetagameUtil.SecondsToCollect(cache.MatchBags[indexCopy].UnlockAt, _clock), ()=>bagCellView.SetupUnlocked(asset.bagSprite, ()=>OpenMatchBag(indexCopy)));
			else if(state == MetagameBagState.BAG_COLLECT)
                bagCellView.SetupUnlocked(asset.bagSprite, ()=>OpenMatchBag(indexCopy));
		}
	}

	/// <summary>
	/// Builds a BagCellInfo and presents the bag content screen, highlighting its start-unlocking
	/// position. Both callbacks dismiss and destroy that screen and ask the hub to re-check the
	/// step. The first callback also force-opens the bag.
	/// </summary>
	void ClickLockedMatchBag(int index)
	{
		var cache = _bagCache;
		MetagameMatchBag matchBag = cache.MatchBags[index];
		MetagameBagAssets asset = _bagFactory.GetBagAssetsByType(matchBag.Type);
		long totalSeconds = _bagsConfig.GetTotalSecondsToOpen(matchBag.Type);
		// The localized tour label is lowercased, then its first letter is uppercased.
		string bagNumber = LocalizationManager.Instance.GetLocalizedString("tour_label", _tourConfig.GetTourById(matchBag.TourId).TourNumber).ToLower().UppercaseFirst();
		BagCellInfo bagInfo = new BagCellInfo(matchBag.IsEmpty, asset.bagSprite, bagNumber, matchBag.UnlockAt, totalSeconds, LocalizationManager.Instance.GetLocalizedString(matchBag.NameKey), matchBag.TourId);
		BagContentViewController bagContentVc = _viewControllerFactory.CreateBagContentViewController();
		bagContentVc.Setup(bagInfo, _bagsConfig.GetMatchBagConfigWithType(matchBag.Type), index, cache.IsAlreadyUnlocking(), ()=>
		{
			bagContentVc.DismissViewController();
			bagContentVc.Destroy();
			// An unqualified ForceOpenMatchBag resolves to this class's tutorial version;
			// base.ForceOpenMatchBag calls the base class's.
			if(_gameplayTutorial.GetCurrentTutorial() == Tutorials.METAGAME_UPGRADE_TUTORIAL && _gameplayTutorial.GetTutorialStep(Tutorials.METAGAME_UPGRADE_TUTORIAL) == 0)
				ForceOpenMatchBag(index);
			else
				base.ForceOpenMatchBag(index);
			_hub.CheckTutorialStep();
		}, 
		()=>
		{
            _hub.CheckTutorialStep();
            bagContentVc.DismissViewController();
            bagContentVc.Destroy();
		});
		_hub.HighlightPosition(bagContentVc.GetStartUnlockingPosition());
		TabBarViewController.ViewController().PresentViewController(bagContentVc);
	}

	/// <summary>
	/// At upgrade step 0 the bag opens through the tutorial client without spending gems; otherwise
	/// the base class handles it.
	/// </summary>
	void OpenMatchBag(int index)
	{
		if(_gameplayTutorial.GetCurrentTutorial() == Tutorials.METAGAME_UPGRADE_TUTORIAL && _gameplayTutorial.GetTutorialStep(Tutorials.METAGAME_UPGRADE_TUTORIAL) == 0)
		{
			var matchBag = _bagCache.MatchBags[index];
			BagOpenViewController bagOpenVc = _viewControllerFactory.CreateBagOpenViewController();
			bagOpenVc.SetupBag(matchBag.Type);

			string bagType = matchBag.Type;
			string tour = matchBag.TourId;
			var initialSeconds = _bagsConfig.GetMatchBagConfigWithType(matchBag.Type).SecondsToOpen;
			// Uses the full duration if unlocking has not started, otherwise the time left. For
			// example, a 3600-second bag that is never started reports 3600 for both values.
			var secondsRemaining = (matchBag.GetBagState(_clock) == MetagameBagState.BAG_READY_TO_OPEN) ? initialSeconds : MetagameUtil.SecondsToCollect(matchBag.UnlockAt, _clock);

			// The request is issued before bagOpenVc is presented below. Success logs analytics
			// and shows the prize; an error dismisses the view and shows the error code in a
			// popup.
			_gameplayTutorial.FinishTutorialOpenBagStep(false, index, prize=>
			{
				_analytics.IncrementOpenedMatchBagCount();
				_analytics.OpenBag(
					bagType, tour,
					prize.HardCurrency, prize.SoftCurrency, prize.Items,
					MetagameUtil.GetNewAcquiredCardsOnAddedDeck(_inventoryCache, prize.Items),
					secondsRemaining, initialSeconds
				);
				_analytics.TutorialOpenBag(
					matchBag,
					prize,
					prize.HardCurrency, prize.SoftCurrency, prize.Items,
					MetagameUtil.GetNewAcquiredCardsOnAddedDeck(_inventoryCache, prize.Items),
					secondsRemaining, initialSeconds
				);

				bagOpenVc.ShowPrize(prize, ()=>
	            {
					bagOpenVc.DismissViewController();
					bagOpenVc.Destroy();

	                // The animation starts from the cached balance minus the prize. For example,
	                // 500 coins with a 100-coin prize animates from 400 by 100.
	                if(prize.SoftCurrency > 0)
	                    _currencyAnimator.RunCoinsAnimation(_playerCache.Coins - prize.SoftCurrency, prize.SoftCurrency, cwb.GetMatchBagViewAtIndex(index).transform.position);
	                if(prize.HardCurrency > 0)
	                    _currencyAnimator.RunGemsAnimation(_playerCache.Gems - prize.HardCurrency, prize.HardCurrency, cwb.GetMatchBagViewAtIndex(index).transform.position);
					_hub.CheckTutorialStep();
	            });			
			},
			(errorCode, data)=>
			{
				bagOpenVc.DismissViewController();
				ShowGenericPopup(LocalizationManager.Instance.GetLocalizedString("popup_iap_response_error_title"), errorCode);
			}, 
			_clock);

			TabBarViewController.ViewController().PresentViewController(bagOpenVc);
		}
		else 
			base.OpenMatchBag(index);
	}

	void DisplayChangeNamePopup()
	{
		TutorialChangePlayerNameViewController nameChangePopup = _viewControllerFactory.CreateTutorialChangePlayerNameViewController();
		nameChangePopup.Setup(()=>{
			_hub.CheckTutorialStep();
		});
		TabBarViewController.ViewController().PresentViewController(nameChangePopup);
	}

	/// <summary>
	/// Prices the force-open from the bag's state, UnlockAt and config. A balance equal to the
	/// price counts as enough. Otherwise the cancellation is logged and the gems promotion is
	/// shown.
	/// </summary>
	void ForceOpenMatchBag(int index)
	{
		var matchBag = _bagCache.MatchBags[index];
		string bagType = matchBag.Type;
		string tour = matchBag.TourId;
		var initialSeconds = _bagsConfig.GetMatchBagConfigWithType(matchBag.Type).SecondsToOpen;
		var secondsRemaining = (matchBag.GetBagState(_clock) == MetagameBagState.BAG_READY_TO_OPEN) ? initialSeconds : MetagameUtil.SecondsToCollect(matchBag.UnlockAt, _clock);
		var gemsPriceToForceOpen = MetagameUtil.GetGemsAmountToForceOpen(matchBag.GetBagState(_clock), matchBag.UnlockAt, _bagsConfig.GetMatchBagConfigWithType(matchBag.Type), _clock);
		if(_playerCache.Gems >= gemsPriceToForceOpen)
		{
			BagOpenViewController bagOpenVc = _viewControllerFactory.CreateBagOpenViewController();
			bagOpenVc.SetupBag(matchBag.Type);

			// The same flow as the tutorial branch of OpenMatchBag, with true as the first
			// argument and purchase analytics added.
			_gameplayTutorial.FinishTutorialOpenBagStep(true, index, prize=>
			{
				_analytics.IncrementOpenedMatchBagCount();
				_analytics.BuyBagForcedOpen(bagType, gemsPriceToForceOpen, "Menu");
				_analytics.BuyOpenBagNow(bagType, tour, secondsRemaining, initialSeconds, gemsPriceToForceOpen, _bagCache.IsAnotherAlreadyUnlocking(index));
				_analytics.TutorialBuyOpenBagNow(matchBag, secondsRemaining, initialSeconds, gemsPriceToForceOpen, _bagCache.IsAnotherAlreadyUnlocking(index));
				// A gem variation is logged only for a positive price, as the negative amount.
				if(gemsPriceToForceOpen > 0)
                    _analytics.GemsVariation(-gemsPriceToForceOpen, "ForceOpenMatchBag");

				bagOpenVc.ShowPrize(prize, ()=>
	            {
					bagOpenVc.DismissViewController();
					bagOpenVc.Destroy();

					if(prize.SoftCurrency > 0)
	                    _currencyAnimator.RunCoinsAnimation(_playerCache.Coins - prize.SoftCurrency, prize.SoftCurrency, cwb.GetMatchBagViewAtIndex(index).transform.position);
	                if(prize.HardCurrency > 0)
	                    _currencyAnimator.RunGemsAnimation(_playerCache.Gems - prize.HardCurrency, prize.HardCurrency, cwb.GetMatchBagViewAtIndex(index).transform.position);
					_hub.CheckTutorialStep();
	            });			
			},
			(errorCode, data)=>
			{
				bagOpenVc.DismissViewController();
				ShowGenericPopup(LocalizationManager.Instance.GetLocalizedString("popup_iap_response_error_title"), errorCode);
			}, 
			_clock);

			TabBarViewController.ViewController().PresentViewController(bagOpenVc);
		}
		else
		{
			_analytics.CancelBuyBagForcedOpen(bagType, gemsPriceToForceOpen, "NotEnoughGems", "Menu");
            _analytics.CancelBuyOpenBagNow(bagType, tour, secondsRemaining, initialSeconds, gemsPriceToForceOpen, _bagCache.IsAnotherAlreadyUnlocking(index), "NotEnoughGems");
            ShowGemsPromotionPopup(gemsPriceToForceOpen);
		}
	}

	/// <summary>
	/// Confirming clears the lost-match flag, so the next SetupView does not show this popup again;
	/// the popup is then dismissed and destroyed.
	/// </summary>
	void DisplayTryAgainPopup()
	{
		TutorialDialogViewController popup = _viewControllerFactory.CreateTutorialDialogViewController();
		popup.Setup(LocalizationManager.Instance.GetLocalizedString("tutorial_match_defeat"), ()=>{
			_gameplayTutorial.SetLostTutorialMatch(false);
			TabBarViewController.ViewController().DismissViewController(popup);
			popup.Destroy();
		});
		TabBarViewController.ViewController().PresentViewController(popup);
	}
}
