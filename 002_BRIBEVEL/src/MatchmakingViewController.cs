/*
 * Runs the matchmaking screen for one tour. Setup shows the player's card and additively loads the
 * host court scene behind a barrier, and Present then starts the match request. Once a match
 * arrives, both characters are shown, the gameplay client connects and gameplay starts on the
 * right court. A visitor swaps to a different court scene, while P1 waits on the barrier. The
 * flags _foundMatch, _cancelling and _left are shared between the callbacks and decide whether
 * pausing, cancelling or errors send the player back to the main menu, which first unloads the
 * current court scene.
 */
using System;
using UnityEngine;
using BRIBEVEL.Modules;
using UI;
using System.Linq;
using System.Collections.Generic;

public class MatchmakingViewController : SceneViewControllerImplementation<MatchmakingView> {

	IMatchmakingClient _matchmakingClient;
	ITennisAnalytics _analytics;
	IMetagamePlayerCacheReadonly _playerCache;
	MatchFactory _matchFactory;
	ViewControllerFactory _viewControllerFactory;
	SceneWireframe _wireframe;
	IRuntimeConfigurator _runtimeConfiguration;
	CoroutineWrapper _coroutineWrapper;
    ItemAssetsFactory _itemAssets;
    ItemConfigCollection _itemConfigs;
    IPlayerInventoryCacheReadonly _inventoryCache;

	TaskBarrier _sceneLoadBarrier;
	SceneLoader _sceneLoader;
	ExternalRequestHandler _externalRequestHandler;

	TourInfoHolder _tourInfo;
	TourCourtAssets _tourAssets;

	/// <summary>
	/// This flag is passed unchanged to the match request.
	/// </summary>
	bool _forceGems;

	/// <summary>
	/// Keeps a second cancel from being sent while one is pending. It is reset only when a cancel
	/// fails with a code that does not contain "400".
	/// </summary>
	bool _cancelling;
	/// <summary>
	/// Set as soon as a match is found. After that, pausing and a 404 cancel failure no longer send
	/// the player to the menu.
	/// </summary>
	bool _foundMatch;
	/// <summary>
	/// Set when the app is left while still searching: a failure of the search that comes after
	/// (its request sent again on reconnect) no longer sends the player to the main menu again.
	/// </summary>
	bool _left;

	public MatchmakingViewController(IMatchmakingClient matchmakingClient, IMetagamePlayerCacheReadonly playerCache,
		MatchFactory matchFactory, ViewControllerFactory viewControllerFactory, SceneWireframe wireframe,
		ITennisAnalytics analytics, IRuntimeConfigurator runtimeConfiguration, MatchmakingView viewPrefab,
        ItemConfigCollection itemConfigs, IPlayerInventoryCacheReadonly inventoryCache, ItemAssetsFactory itemAssets, CoroutineWrapper coroutineWrapper,
		ExternalRequestHandler externalRequestHandler) : base (viewPrefab) {

		_coroutineWrapper = coroutineWrapper;
		_playerCache = playerCache;
		_matchFactory = matchFactory;
		_viewControllerFactory = viewControllerFactory;
		_analytics = analytics;
		_wireframe = wireframe;
		_runtimeConfiguration = runtimeConfiguration;
		_externalRequestHandler = externalRequestHandler;

		_matchmakingClient = matchmakingClient;
        _itemConfigs = itemConfigs;
        _inventoryCache = inventoryCache;
        _itemAssets = itemAssets;
    }

	public void Setup(TourInfoHolder tourInfo, TourCourtAssets tourAssets, bool forceGems)
	{
		_tourInfo = tourInfo;
		_tourAssets = tourAssets;
		_forceGems = forceGems;

        // The player's portrait comes from the character item in the current deck.
        Sprite playerSprite = _itemAssets.GetCharacterSprite(_inventoryCache.Deck.Items[ItemType.CHARACTER].ItemId);
        _view.Setup(CancelMatch, LocalizationManager.Instance.GetLocalizedString(_tourInfo.TourNameKey), 
            _playerCache.Name, _tourInfo.EntryFee, playerSprite);

		// The barrier lets LoadGameplayOperation start gameplay at once if this load has finished,
		// or register it to run on completion.
		_sceneLoadBarrier = new TaskBarrier("scene_load");
		_sceneLoader = new SceneLoader(_tourAssets.sceneName);
		_sceneLoader.Load(instance => {
			_wireframe.SetActiveScene(_tourAssets.sceneName);
			_view.HideBackground();
			_sceneLoadBarrier.TaskDone("scene_load");
		}, UnityEngine.SceneManagement.LoadSceneMode.Additive);
	}

	public override void OnApplicationPause (bool pause)
	{
		// Pausing mid-search abandons it by unsubscribing from matchmaking routes and returning to
		// the menu. Once a match is found, a pause is ignored here.
		if (pause && !_foundMatch)
        {
            _left = true;
            _analytics.MinimizedMatchmaking();
            _matchmakingClient.UnsubscribeFromRoutes();
            PresentMainMenu ();
        }
    }

	override public void Present ()
	{
        FindMatch();
        _view.HideCancel(5);
	}

	override public void Dismiss ()
	{
	}

	/// <summary>
	/// Returns the sprite of the first equipped item whose config is a character, or null if there
	/// is none.
	/// </summary>
	Sprite GetOpponentPicture(PlayerMatchmakingProfile opponentProfile)
	{
		Sprite opponentPicture = null;
		foreach (ServerItem item in opponentProfile.EquippedItems)
		{
			var config = _itemConfigs.GetItemConfig(item.Id);
			if (config.MetagameInfo.Type == ItemType.CHARACTER)
			{
                opponentPicture = _itemAssets.GetCharacterSprite(config.Id);
                break;
			}
		}
		return opponentPicture;
	}

    void FindMatch()
    {
		Logger.Log("MatchmakingViewController::FindMatch");
        // The three callbacks cover a found match, entering the search (whose estimated time is
        // not used) and failure.
        _matchmakingClient.RequestMatch((matchmakingData, client) => {
			_foundMatch = true;

			var playerProfile = matchmakingData.GetPlayerProfile(_playerCache.PublicId);
			var opponentProfile = matchmakingData.GetOpponentProfile(_playerCache.PublicId);
			var opponentPicture = GetOpponentPicture(opponentProfile);

            _view.MatchFoundOnFindMatch (opponentProfile.Name, opponentPicture);
			_analytics.EnteredMatchFromMatchmaking(_tourInfo.TourNumber, matchmakingData.MatchId);

            var stringItem = _inventoryCache.Deck.Items[ItemType.STRING];
            var itemConfig = _itemConfigs.GetItemConfig(stringItem.ItemId);

			// A consumable string spends one copy per match and invalidates the match counter; any
			// other string adds one to the count.
			if (itemConfig.MetagameInfo.Category.Is(ItemCategory.CONSUMABLEITEM))
			{
				MatchCounter.GetInstance().InvalidateCount();
                _inventoryCache.Deck.Items[ItemType.STRING].SpendCopies(1);
			}
			else
			{
				MatchCounter.GetInstance().AddMatchCount();
			}

			// The timeline is 2 s on the found-match view, then the characters are placed and
			// introduced, then 2 s more before connecting the gameplay client.
			Action continuationAction = () => {
				// The positions mirror each other: the player is at z 12.59 and x -1.17, the
				// opponent at z -12.59 and x 1.17.
				var playerCharacter = GetCharacterPrefab(playerProfile, new Vector3(-1.17f, 0, 12.59f));
				var opponentCharacter = GetCharacterPrefab(opponentProfile, new Vector3(1.17f, 0, -12.59f));

				_view.SetupCharacters(playerCharacter, opponentCharacter);
				_view.RunCharacterIntroduction();
				_coroutineWrapper.DispatchAsync(() => {
                    ConnectGameplayClient (matchmakingData, client, matchData => {
                        // Both connect outcomes destroy the introduction characters before moving
                        // on.
                        UnityEngine.Object.Destroy (playerCharacter.gameObject);
                        UnityEngine.Object.Destroy (opponentCharacter.gameObject);
						LoadGameplayOperation (client, matchmakingData, matchData);
					}, (errorCode, errorMessage) => {
                        UnityEngine.Object.Destroy (playerCharacter.gameObject);
                        UnityEngine.Object.Destroy (opponentCharacter.gameObject);
                        ConnectionError(errorCode, errorMessage);
					});
				}, 2f);
			};

            _coroutineWrapper.DispatchAsync(() => continuationAction(), 2f);
		}, estimatedTime => {
			_analytics.EnteredMatchmaking(_tourInfo.TourNumber);
		}, (code, message) => {
            // Once the app was left mid-search, the menu has already been shown, so a later
            // failure is ignored.
            if (!_left) ConnectionError(code, LocalizationManager.Instance.GetLocalizedString("overlay_find_match"));
		}, _tourInfo.TourId, _forceGems);
	}

	void ConnectGameplayClient (MatchmakingData matchmakingData, IGameplayClient client, Action<MatchData> success, Action<string, string> failure){
		var accessToken = _playerCache.GetPlayer ().AccessToken;
		// The second argument is built by the cheats applier from the token, match id and client.
		// On success, the server's game ids and seed complete the MatchData.
		client.Connect (accessToken, (new GameplayCheatsApplier(_runtimeConfiguration)).ApplyCheats(accessToken, matchmakingData.MatchId, client), message => {
			var matchData = MatchDataFactory.CreateMatchData(matchmakingData, message.GameIds, message.Seed);
			success(matchData);
		}, error => {
			failure(error.Code.ToString(), error.Message);
		});
	}

    void ConnectionError (string reason, string message)
    {
		_analytics.MatchmakingError(reason);
        PresentMainMenu ();
        _wireframe.ShowMessage (message);
    }

    /// <summary>
    /// Shows two loading views and unloads the current court scene. Then it activates the root
    /// scene, dismisses the unload loader and presents the main hub. The "main_menu" loader is not
    /// dismissed here.
    /// </summary>
    void PresentMainMenu () {
		Logger.Log ("MatchmakingViewController::PresentMainMenu");
		_wireframe.PresentLoadingView ("main_menu");
		_wireframe.PresentLoadingView ("unload_gameplay_scene");
		_sceneLoader.Unload (() => {
			_wireframe.SetActiveScene (UI.Framework.RootScene);
			_wireframe.DismissLoading ("unload_gameplay_scene");
			var hub = _viewControllerFactory.CreateMainHubViewController ();
			_wireframe.PresentViewController (hub);
		});
    }

	void LoadGameplayOperation (IGameplayClient client, MatchmakingData matchmakingData, MatchData matchData) {
		Logger.Log ("MatchmakingViewController::LoadGameplayOperation");
		_wireframe.PresentLoadingView ("loading");

		// Records the match in analytics, sets a null replay handler and builds the match
		// controller, whose end action returns to the menu. It shows and presents that controller,
		// and only then tells the server the client is ready.
		Action startGameplay = () => {
			Logger.Log ("MatchmakingViewController::LoadGameplayOperation -> startGameplay");
			_analytics.SetMatchMemory (_tourInfo.TourNumber, matchData.MatchId, matchData.GetPlayerGameplayProfile (_playerCache.PublicId).Id, GetOpponentGameplayProfile (matchData).PlayerId);
			_externalRequestHandler.ReplayRequestHandler = new NullReplayRequestHandler ();
			SceneViewController gameplayController = _matchFactory.CreateSinglePlayerClientMatch (_playerCache.PublicId, matchData, client, _wireframe, () => {
				Logger.Log ("MatchmakingViewController::LoadGameplayOperation -> PresentMainMenu");
				PresentMainMenu();
			});
			Logger.Log ("MatchmakingViewController::LoadGameplayOperation -> SendReadyForMatch");
			_analytics.StartMatchEvent (_tourInfo.TourNumber, matchData.MatchId, matchData.GetPlayerGameplayProfile (_playerCache.PublicId), GetOpponentGameplayProfile (matchData));
			gameplayController.View ().gameObject.SetActive (true);
			_wireframe.PresentViewController (gameplayController);
			client.SendReadyForMatch ();
		};

		// A player who is not P1 is the visitor. The host scene from Setup is unloaded and the
		// visitor scene is loaded instead, and replacing _sceneLoader makes later unloads target
		// the visitor scene.
		if (_playerCache.PublicId != matchData.P1.PlayerId) {
			_wireframe.PresentLoadingView ("unload_gameplay_scene");
			_sceneLoader.Unload (() => {
				_wireframe.DismissLoading ("unload_gameplay_scene");
			});
			_wireframe.PresentLoadingView ("load_real_gameplay_scene");
			_sceneLoader = new SceneLoader(_tourAssets.sceneNameVisitor);
			_sceneLoader.Load (scene => {
				_wireframe.SetActiveScene (_tourAssets.sceneNameVisitor);
				_wireframe.DismissLoading ("load_real_gameplay_scene");
				startGameplay();
			}, UnityEngine.SceneManagement.LoadSceneMode.Additive);
		} else {
			// P1 keeps the host scene from Setup and starts now if it has loaded, or else when the
			// barrier completes.
			if(_sceneLoadBarrier.CompletedTasks()) {
				startGameplay();
			} else {
				_sceneLoadBarrier.AddCompletion(startGameplay);
			}
		}
	}

	/// <summary>
	/// Removes the player's own game id from the profiles and returns the first one left. With ids
	/// {player: 1, opponent: 2}, profile 2 is returned. This relies on there being two profiles.
	/// </summary>
	PlayerGameplayProfile GetOpponentGameplayProfile(MatchData matchData){
		short playerId = matchData.GameIds () [_playerCache.PublicId];
		var dictionary = matchData.Profiles ();
		dictionary.Remove (playerId);
		return dictionary.First().Value;
	}

	string [] GetDeck (IEnumerable<ServerItem> items)
	{
		// Copies the item ids, in enumeration order, into a new array.
		var itemList = new string[items.Count ()];
		for (var i = 0; i < items.Count(); i++)
        {
			itemList [i] = items.ElementAt (i).Id;
		}
		return itemList;
	}

	CharacterVisual GetCharacterPrefab (PlayerMatchmakingProfile profile, Vector3 position)
	{
        var visual = _itemAssets.GetCharacterPrefab(GetDeck(profile.EquippedItems)).GetComponent<CharacterVisual>();
		visual.transform.position = position;
		visual.transform.rotation = GetCharacterRotation (position);
		return visual;
	}

	Quaternion GetCharacterRotation (Vector3 position)
	{
		// A positive z faces backward and a negative z faces forward, so each character looks
		// toward z 0. Mathf.Sign returns 1 for 0, so z 0 faces backward too.
		return Quaternion.LookRotation (-Mathf.Sign (position.z) * Vector3.forward);
	}

	void CancelMatch()
	{
		if (!_cancelling)
        {
			_cancelling = true;
			_analytics.PressedCancelMatchmaking();
			_matchmakingClient.CancelMatch(() => {
				PresentMainMenu();
			}, errorCode => {
				// A failure containing "400" returns without resetting _cancelling, so later
				// cancel presses are ignored.
				if (errorCode.Contains("400"))
				{
					return;
				}

				_cancelling = false;
				_analytics.MatchmakingError(errorCode);

				// A 404 before any match was found leaves to the menu; any other failure only
				// allows another cancel.
				if (errorCode.Contains("404") && !_foundMatch)
				{
					_matchmakingClient.UnsubscribeFromRoutes();
					PresentMainMenu();
				}
			});
		}
	}
}
