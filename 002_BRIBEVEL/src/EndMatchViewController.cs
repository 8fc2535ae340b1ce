/*
 * Connects the end-match view to the matchmaking and gameplay clients and runs the rematch flow.
 * The expected order is Setup, SetupActions, SetupResults, then Present. Pressing rematch goes
 * through a coin purchase with a possible gem top-up. It then requests a rematch, and when one is
 * found it disconnects, unloads the gameplay, shows the rematch screen and later starts the new
 * match. Exit first cancels any rematch and then unsubscribes. RematchUiRequestDispatcher keeps
 * each player's rematch state and holds back the balloons until the currency animation ends, then
 * shows them all.
 */
using System;
using System.Collections.Generic;
using UI;
using UnityEngine;

public class EndMatchViewController : ViewControllerImplementation<EndMatchView>, IEndMatchController
{
	IGameplayClient _gameplayClient;
	IMatchmakingClient _matchmakingClient;
	BagAssetsFactory _bagFactory;
	SceneWireframe _wireframe;
	ViewControllerFactory _viewControllerFactory;
	ITennisAnalytics _analytics;
	IMetagamePlayerCacheReadonly _playerCache;
	IMetagamePlayerShopCacheReadonly _shopCache;
	SinglePlayerMatchInitializer _singlePlayerMatchInitializer;
	TourInfoHolder _tourInfo;

	Action _exitRematch;

	string _opponentPublicId;
	EndMatchPlayerResult _myResult;
	EndMatchPlayerResult _opponentResult;
	RematchUiRequestDispatcher _rematchUiDispatcher;
	CoroutineWrapper _coroutineWrapper;

	/// <summary>
	/// Set once the server pairs the rematch; it stops a later 404 cancel error from exiting.
	/// </summary>
	bool _rematchFound;
	/// <summary>
	/// Makes Exit wait for the server to confirm the cancel instead of leaving at once.
	/// </summary>
	bool _requestedRematch;
	/// <summary>
	/// Guards against sending a second cancel while one is pending.
	/// </summary>
	bool _cancellingRematch;

	ExpressionHandler _expressionHandler;

	public EndMatchViewController(IGameplayClient gameplayClient, IMatchmakingClient matchmakingClient, MetagamePlayerCache playerCache, MetagamePlayerShopCache shopCache, BagAssetsFactory bagFactory, SceneWireframe wireframe, ViewControllerFactory viewControllerFactory, SinglePlayerMatchInitializer singlePlayerMatchInitializer, CoroutineWrapper coroutineWrapper, ITennisAnalytics analytics,
		EndMatchView viewPrefab)
		: base(viewPrefab)
	{
		_gameplayClient = gameplayClient;
		_matchmakingClient = matchmakingClient;
		_bagFactory = bagFactory;
		_playerCache = playerCache;
		_shopCache = shopCache;
		_wireframe = wireframe;
		_singlePlayerMatchInitializer = singlePlayerMatchInitializer;
		_viewControllerFactory = viewControllerFactory;
		_coroutineWrapper = coroutineWrapper;
		_analytics = analytics;
	}

	~EndMatchViewController()
	{
		Logger.Log("Destroy EndMatchViewController");
	}

	public override void Present ()
	{
		cwb.Present ();
		// Subscribes only after the view is shown, and Dismiss or Exit undo these handlers.
		_matchmakingClient.SubscribeToOpponentRematch(OpponentDidRequestRematch);
		_matchmakingClient.SubscribeToOpponentRematchCancel(OpponentDidCancelRematch);
		_gameplayClient.OnLeftMatch(PlayerLeftMatch);
	}

	public override void Dismiss()
	{
		_matchmakingClient.UnsubscribeFromOpponentRematch();
		_gameplayClient.ResetLeftMatchHandler();
	}

	public void Setup(TourInfoHolder tourInfo, string opponentPublicId, string playerName, string opponentName, Sprite playerImage, Sprite opponentImage)
	{
		_tourInfo = tourInfo;
		_opponentPublicId = opponentPublicId;

		cwb.Setup(playerName, opponentName, playerImage, opponentImage);
		cwb.HideTapToContinue();

		// Created after the view is set up because it writes balloons straight into it; its state
		// starts empty for both ids.
		_rematchUiDispatcher = new RematchUiRequestDispatcher(_playerCache.PublicId, _opponentPublicId, cwb);
	}

	public void SetupActions(Action unloadGameplay, Action exitAction, Action exitRematch)
	{
		_exitRematch = exitRematch;

		cwb.SetCallbacks(
			() => { PressRematchButton(unloadGameplay); },
			() => { Exit(exitAction); },
			OnCurrencyAnimationDone
		);
	}

	public void SetupResults(IDictionary<string, EndMatchPlayerResult> playerResults, bool displayRematchButton)
	{
		// Both ids must be keys in the results; a missing one throws KeyNotFoundException.
		_myResult     = playerResults[_playerCache.PublicId];
		_opponentResult = playerResults[_opponentPublicId];

		cwb.SetupResults(_myResult, _opponentResult, _bagFactory.GetBagSprite(_myResult.Prize.BagType), displayRematchButton);
	}

	public void ShowTapToContinue()
	{
		cwb.ShowTapToContinue();
	}

	public ViewController GetViewController()
	{
		return this;
	}

	public void SetupExpressionHandler(int publicId, ExpressionHandler expressionHandler, bool isPlayer)
	{
		cwb.SetupExpressionHandler(publicId, expressionHandler, isPlayer);
	}

	public void ShowEmoji(int publicId, string emojiId)
	{
		cwb.ShowEmoji(publicId, emojiId);
	}

	public void ShowSpeech(int publicId, string speechId)
	{
		cwb.ShowSpeech(publicId, speechId);
	}

	void Exit(Action exitAction)
	{
		Action unsubscribeThenExitAction = () =>
		{
			UnsubscribeRematch();
			exitAction();
		};

		CancelRematch(unsubscribeThenExitAction);
	}

	void UnsubscribeRematch()
	{
		_gameplayClient.ResetLeftMatchHandler();
		_matchmakingClient.UnsubscribeFromOpponentRematch();
		_matchmakingClient.UnsubscribeFromOpponentRematchCancel();
		_matchmakingClient.UnsubscribeFromRoutes();
	}

	void PressRematchButton(Action unloadGameplay)
	{
		cwb.HideRematchButton ();

		_analytics.ClickedRematch(_tourInfo.TourId, _myResult.Score > _opponentResult.Score, _myResult.Score, _opponentResult.Score);

		int coinCost = _tourInfo.EntryFee;

		var purchaseBroker = new MetagamePurchaseBroker(_playerCache, _shopCache);
		// The first callback means coins cover the entry fee. The second gets a gem cost and asks
		// whether to cover the shortfall with gems, requesting with forceGems on Ok. The third
		// means the player cannot afford it at all.
		purchaseBroker.ShopPurchaseWithCoins(coinCost,
			() =>
			{
				RequestRematch(false, unloadGameplay);
			},
			gemsCost =>
			{
				IGenericPopupViewController popupVc = _viewControllerFactory.CreateGenericPopupViewController();
				popupVc.Setup("Buy missing gold?", string.Format("This action costs {0:n0} gold, or {1:n0} gold and {2:n0} gems. Use gold and gems?", coinCost, _playerCache.Coins, gemsCost));
				popupVc.SetupSingleButton("Ok", () =>
				{
					popupVc.DismissViewController();
					popupVc.Destroy();
					RequestRematch(true, unloadGameplay);
				}, () =>
				{
					popupVc.DismissViewController();
					popupVc.Destroy();
				});
				PresentViewController(popupVc);
			},
			gemsCost =>
			{
				_wireframe.ShowMessage("You can't afford a rematch now");
			});
	}

	void RequestRematch(bool forceGems, Action unloadGameplay)
	{
		// Recording my own acceptance shows my "I WANT A REMATCH" balloon now if the coins are
		// done, or later through DispatchAll. A failed request turns it into a cancel message.
		_requestedRematch = true;
		_rematchUiDispatcher.RequestAccepted(_playerCache.PublicId);
		_matchmakingClient.RequestRematch(
			(data, client) =>
			{
				_rematchFound = true;
				// The old gameplay connection is dropped before the new match client is used.
				_gameplayClient.Disconnect();
				unloadGameplay();
				OnRematchFound(data, client);
			},
			(code, message) =>
			{
				_rematchUiDispatcher.RequestCancel(_playerCache.PublicId);
			},
			_tourInfo.TourId,
			forceGems);
	}

	void OnRematchFound(MatchmakingData data, IGameplayClient client)
	{
		RematchViewController rematchVc = _viewControllerFactory.CreateRematchViewController(data.TourId);
		rematchVc.Setup(_tourInfo.TourNameKey, _tourInfo.EntryFee, data.GetPlayerProfile(_playerCache.PublicId), data.GetOpponentProfile(_playerCache.PublicId));
		PresentViewController(rematchVc);

		Action initialize = () =>
		{
			_singlePlayerMatchInitializer.Initialize(data, client, _exitRematch, (matchData, gameplayVc) =>
			{
				int tourNumber = _tourInfo.TourNumber;
				string matchId = data.MatchId;

				_analytics.SetMatchMemory(tourNumber, matchId, matchData.GetPlayerGameplayProfile(_playerCache.PublicId).Id, GetOpponentGameplayProfile(matchData).PlayerId);

				_wireframe.PresentViewController(gameplayVc);
				client.SendReadyForMatch();
				_wireframe.DismissLoading("loading", null);
			},
			(reason, message) =>
			{
				_analytics.MatchmakingError(reason);
				PresentMainMenu();
				_wireframe.ShowMessage(message);
			});
		};

		// Initialization is handed to the coroutine wrapper with a 2f delay, so the rematch screen
		// is visible first. Success presents the gameplay screen, sends ready and dismisses
		// loading; failure returns to the main menu with the error message.
		_coroutineWrapper.DispatchAsync(initialize, 2f);
	}

	/// <summary>
	/// Removes my game id from the profile map and returns the first key left, so with two players
	/// it yields the opponent. If no other profile is present, the lookup of Current fails.
	/// </summary>
	PlayerGameplayProfile GetOpponentGameplayProfile(MatchData matchData)
	{
		short playerGameId = matchData.GameIds()[_playerCache.PublicId];

		IDictionary<short, PlayerGameplayProfile> matchProfiles = matchData.Profiles();
		matchProfiles.Remove(playerGameId);

		var enumerator = matchProfiles.Keys.GetEnumerator();
		enumerator.MoveNext();

		return matchProfiles[enumerator.Current];
	}

	MainHubViewController PresentMainMenu()
	{
		Logger.Log("EndMatchViewController::PresentMainMenu");

		_wireframe.PresentLoadingView("main_menu");
		var mainHubVc = _viewControllerFactory.CreateMainHubViewController();
		_wireframe.PresentViewController(mainHubVc);

		return mainHubVc;
	}

	void PlayerLeftMatch(LeftMatchMessage msg)
	{
		bool isOpponent = msg.PublicId.Equals(_opponentPublicId);
		Logger.Log("EndMatchViewController -> " + (isOpponent ? "Opponent " : "Player ") + "left match");

		// Only the opponent leaving matters: the rematch button is hidden and their balloon
		// becomes a can't-play message, unless they had already accepted.
		if (isOpponent)
		{
			cwb.HideRematchButton();
			_rematchUiDispatcher.RequestDisconnectedFromGameplayServer(_opponentPublicId);
		}
	}

	void OpponentDidRequestRematch()
	{
		_rematchUiDispatcher.RequestAccepted(_opponentPublicId);
		// Unsubscribes after the first request so the acceptance is recorded once.
		_matchmakingClient.UnsubscribeFromOpponentRematch();
	}

	void OpponentDidCancelRematch(string cancellerPublicId)
	{
		cwb.HideRematchButton();
		_rematchUiDispatcher.RequestCancel(cancellerPublicId);
		_matchmakingClient.UnsubscribeFromOpponentRematchCancel();
	}

	void OnCurrencyAnimationDone()
	{
		_rematchUiDispatcher.SetCanRequest();
		_rematchUiDispatcher.DispatchAll();
	}

	/// <summary>
	/// With no rematch requested, the cancel is sent without waiting and the exit runs at once.
	/// With a pending request, the exit waits for the server's reply, and the flag set at the end
	/// blocks repeat presses until an error clears it.
	/// </summary>
	void CancelRematch(Action exitAction)
	{
		if (!_requestedRematch)
		{
			_matchmakingClient.CancelRematch(()=>
			{
				
			}, (errorCode)=>
			{
				
			});
			exitAction();
		}
		else if (!_cancellingRematch)
		{
			_matchmakingClient.CancelRematch(()=>
			{
				exitAction();
			}, (errorCode)=>
			{
				// A 400 reply leaves the exit pending, as in the matchmaking cancel. Any other error
				// lets Exit be pressed again; a 404 exits only if no rematch has been found.
				if (errorCode.Contains("400"))
				{
					return;
				}

				_cancellingRematch = false;

				if (errorCode.Contains("404") && !_rematchFound)
				{
					_matchmakingClient.UnsubscribeFromRoutes();
					exitAction();
				}
			});
		}

		_cancellingRematch = true;
	}
}

/// <summary>
/// Stores accept, disconnect and cancel flags per player id. Until SetCanRequest is called, changes
/// only update state. After that, each new change shows its balloon at once, and DispatchAll
/// replays every player's current state. Each flag is set at most once; an id outside the two from
/// the constructor throws.
/// </summary>
public class RematchUiRequestDispatcher
{
	EndMatchView _view;
	bool _canRequest;
	IDictionary<string, PlayerRematchState> _rematchState;
	string _playerPublicId;

	public void SetCanRequest()
	{
		_canRequest = true;
	}

	public RematchUiRequestDispatcher(string playerPublicId, string opponentPublicId, EndMatchView view)
	{
		_view = view;
		_playerPublicId = playerPublicId;

		_rematchState = new Dictionary<string, PlayerRematchState>
		{
			{ playerPublicId, new PlayerRematchState() },
			{ opponentPublicId, new PlayerRematchState() }
		};
	}

	public void RequestAccepted(string publicId)
	{
		if (!_rematchState[publicId].Accepted)
		{
			_rematchState[publicId].Accepted = true;
			if (_canRequest)
			{
				GetRequest(publicId)();
			}
		}
	}

	public void RequestDisconnectedFromGameplayServer(string publicId)
	{
		// A disconnect after acceptance is ignored, so the accepted message stays.
		if (!_rematchState[publicId].Accepted && !_rematchState[publicId].DisconnectedFromGameplayServer)
		{
			_rematchState[publicId].DisconnectedFromGameplayServer = true;
			if (_canRequest)
			{
				GetRequest(publicId)();
			}
		}
	}

	public void RequestCancel(string publicId)
	{
		if (!_rematchState[publicId].Cancelled)
		{
			_rematchState[publicId].Cancelled = true;
			if (_canRequest)
			{
				GetRequest(publicId)();
			}
		}
	}


	public void DispatchAll()
	{
		if (_canRequest)
		{
			foreach (string publicId in _rematchState.Keys)
			{
				GetRequest(publicId)();
			}
		}
	}

	/// <summary>
	/// Cancelled wins over Accepted, which wins over Disconnected. An opponent who accepts and then
	/// cancels therefore shows the can't-play message. A player with no flags set gets an action
	/// that does nothing.
	/// </summary>
	Action GetRequest(string publicId)
	{
		Action request = null;
		if (_rematchState[publicId].Cancelled)
		{
			const string messageBuilder = "SORRY, I CAN'T PLAY RIGHT NOW";
			request = GetShowMessage(publicId, messageBuilder);
		}
		else if (_rematchState[publicId].Accepted)
		{
			const string messageBuilder = "I WANT A REMATCH";
			request = GetShowMessage(publicId, messageBuilder);
		}
		else if (_rematchState[publicId].DisconnectedFromGameplayServer)
		{
			const string messageBuilder = "SORRY, I CAN'T PLAY RIGHT NOW";
			request = GetShowMessage(publicId, messageBuilder);
		}
		else
		{
			request = () => {};
		}

		return request;
	}

	Action GetShowMessage(string publicId, string message)
	{
		Action showMessage = null;
		if (_playerPublicId.Equals(publicId))
		{
			showMessage = () => _view.ShowPlayerMessageBalloon(message);
		}
		else
		{
			showMessage = () => _view.ShowOpponentMessageBalloon(message);
		}

		return showMessage;
	}


	public class PlayerRematchState
	{
		public bool Accepted;
		public bool DisconnectedFromGameplayServer;
		public bool Cancelled;
	}
}
