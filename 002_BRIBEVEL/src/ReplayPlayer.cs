/*
 * Downloads a replay by ID and plays it back locally. A replay with no inputs is incompatible and
 * only gets an error popup. Otherwise the tour's court scene is loaded additively, and an
 * in-process server and a spectator client are wired over a shared loopback, with the server
 * running a match driven by the recorded inputs. Once the client is prepared, the match view is
 * shown from the replay owner's side and the match is forced to start. Leaving the match tears
 * everything down and returns to a new main hub.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ReplayPlayer
{
	private SceneWireframe _sceneWireframe;
    private CoroutineWrapper _coroutineWrapper;
	private LocalGameplayMatchFactory _gameplayMatchFactory;
	private LocalClientServerFactory _localClientServerFactory;
	private MatchFactory _matchFactory;
	private ViewControllerFactory _viewControllerFactory;
	private TourAssetsCollection _tourAssetsCollection;
    private IMetagamePlayerCacheReadonly _playerCache;
    private ReplayClient _replayClient;
    private string _localHash;

    public ReplayPlayer(SceneWireframe sceneWireframe, CoroutineWrapper coroutineWrapper, LocalGameplayMatchFactory gameplayMatchFactory, LocalClientServerFactory localClientServerFactory, MatchFactory matchFactory, ViewControllerFactory viewControllerFactory, TourAssetsCollection tourAssetsCollection, IMetagamePlayerCacheReadonly playerCache, ReplayClient replayClient, string localHash)
	{
		_sceneWireframe = sceneWireframe;
        _coroutineWrapper = coroutineWrapper;
		_gameplayMatchFactory = gameplayMatchFactory;
		_localClientServerFactory = localClientServerFactory;
		_matchFactory = matchFactory;
		_viewControllerFactory = viewControllerFactory;
		_tourAssetsCollection = tourAssetsCollection;
        _playerCache = playerCache;
        _replayClient = replayClient;
        _localHash = localHash;
    }

	public void PlayReplay(string replayID, string replayOwnerId)
	{
		// The owner ID is captured here so that it reaches ReplayCallback together with the
		// downloaded replay.
		_replayClient.GetReplay(BuildReplayURL(replayID), _localHash, (replay) => { ReplayCallback(replay, replayOwnerId); }, (error) => { });
	}

	private string BuildReplayURL(string replayID)
	{
		// The replay ID is inserted as the file name in a fixed storage address.
		return string.Format("https://replay-storage.example/tennisclash/replay/{0}.tcr", replayID);
	}

	private void ReplayCallback(Replay replay, string replayOwnerID)
	{
		// Null inputs mean the replay could not be used by this app version; an error popup is
		// shown on the main hub, creating the hub first if no screen is up, or else over the
		// current screen.
		if (replay.Inputs == null)
		{
			MainHubViewController desiredScreen;
			if (_sceneWireframe.CurrentViewController == null)
			{
				desiredScreen = _viewControllerFactory.CreateMainHubViewController();
				_sceneWireframe.PresentViewController(desiredScreen);
			}
			else
			{
				// If the current screen is not a MainHubViewController this is null and the popup
				// is presented over the current screen instead.
				desiredScreen = _sceneWireframe.CurrentViewController as MainHubViewController;
			}
			IGenericPopupViewController popupVc = _viewControllerFactory.CreateGenericPopupViewController();
			popupVc.Setup("Error", "The replay version you are trying to see is not compatible with your app version.");
            // Both callbacks dismiss and destroy the popup.
            popupVc.SetupSingleButton("OK", () => { popupVc.DismissImplementation(); popupVc.Destroy(); }, () => { popupVc.DismissImplementation(); popupVc.Destroy(); });
			if (desiredScreen != null)
				desiredScreen.ViewController().AttachViewController(popupVc);
			else
				_sceneWireframe.CurrentViewController.PresentViewController(popupVc);
			return;
		}

		_sceneWireframe.SetActiveScene("GameScene");
		_sceneWireframe.PresentLoadingView("loading");

		TourCourtAssets tourAssets = _tourAssetsCollection.GetTourAssetsById(replay.MatchData.tourId);
	    SceneLoader sceneLoader = new SceneLoader(tourAssets.sceneName);

	    // Additive loading keeps the root scene loaded, so the exit path can switch back to it and
	    // unload only the tour scene.
	    sceneLoader.Load(scene =>
	    {
	        _sceneWireframe.SetActiveScene(scene);

	    	_coroutineWrapper.DispatchAsync(() => {
	    		var matchmaking = _gameplayMatchFactory.CreateMatchmakingData(replay.MatchData);
				var matchData = MatchDataFactory.CreateMatchData(matchmaking, replay.MatchData.GameIds(), replay.MatchData.seed);
				// The router and the client share this loopback, so the server and the client
				// exchange messages in process.
				var loopback = _localClientServerFactory.CreateLoopback();

				var router = _localClientServerFactory.CreateLocalGameplayMatchRouter(loopback);
				var matchServer = _localClientServerFactory.CreateReplayMatchServer(matchData, router);
				IGameplayClient client = _localClientServerFactory.CreateLocalGameplayClient(loopback);

				var gameplay = _matchFactory.CreateReplayServerMatch(matchData, replay.Inputs, matchServer);
				// The server gets its gameplay only after that gameplay is built, because building
				// the gameplay needs the server.
				matchServer.Gameplay = gameplay;

				client.ConnectAsSpectator(
				  () =>
				  {
				    Logger.Log("BeforeJoin");
				  },
				  (PrepareMatchMessage message) =>
				  {
				  	// The owner's profile is used when present; if the owner ID matches no
				  	// profile, the first profile's player is shown instead.
				  	var playerId = replay.MatchData.profiles.Where(p => p.playerId.Equals(replayOwnerID)).Select(p => p.playerId).FirstOrDefault();
				  	if (playerId == null)
				  	{
				  		playerId = replay.MatchData.profiles[0].playerId;
				  	}
				    // On exit this cleans up the server and switches back to the root scene. It
				    // then unloads the tour scene, hides that loading view when the unload is
				    // done, and presents a fresh main hub.
				    UI.SceneViewController viewController = _matchFactory.CreateReplayClientMatch(playerId, matchData, client, _sceneWireframe, () => {
				    	matchServer.Cleanup();
				    	_sceneWireframe.PresentLoadingView("main_menu");
				    	_sceneWireframe.SetActiveScene(UI.Framework.RootScene);
						_sceneWireframe.PresentLoadingView("scene_unload");
						sceneLoader.Unload(() => { _sceneWireframe.DismissLoading("scene_unload"); });
						var mainHub = _viewControllerFactory.CreateMainHubViewController();
						_sceneWireframe.PresentViewController(mainHub);
		        	});

					_sceneWireframe.PresentViewController(viewController);
					
					// The match starts only after its view is presented.
					matchServer.ForceStart();
				},
				  (GameplayErrorMessage message) =>
				  {
				  	throw new Exception("Replay client didn't connect to server.");
				  }
				);
	    	});
	    }, LoadSceneMode.Additive);
	}
}
