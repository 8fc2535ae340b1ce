/*
 * Runs an onboarding match with only the start and end callbacks registered. Starting dismisses
 * the loading view and starts the game loop. Ending shows the results with tap-to-continue at once
 * and hands the message to the reward handler. Pause, emoji and speech calls do nothing, and no
 * connection events are handled.
 */
using System;

public class OnboardMatchHandler : IMatchHandler
{
	private GameLoop _gameLoop;
	private MetagamePlayerCache _playerCache;
	private IGameplayClient _gameplayClient;

	/// <summary>
	/// Must be set through SetTourMatchRewardHandler before the match ends, because OnMatchEnded
	/// calls it without a check.
	/// </summary>
	private MatchRewardHandler _rewardHandler;

	private SceneWireframe _wireframe;
	private GameplayViewController _gameplayViewController;
	private EndMatchViewController _endMatchVc;
	private ITennisAnalytics _analytics;
	private CoroutineWrapper _coroutineWrapper;

	public OnboardMatchHandler(GameLoop gameLoop, MetagamePlayerCache playerCache, IGameplayClient gameplayClient, SceneWireframe wireframe, GameplayViewController gameplayViewController, EndMatchViewController endMatchViewController, ITennisAnalytics analytics, CoroutineWrapper coroutineWrapper)
	{
		_gameLoop = gameLoop;
		_playerCache = playerCache;
		_gameplayClient = gameplayClient;
		_wireframe = wireframe;
		_gameplayViewController = gameplayViewController;
		_endMatchVc = endMatchViewController;
		_analytics = analytics;
		_coroutineWrapper = coroutineWrapper;

		_gameplayClient.OnMatchStarted(OnStartMatch);
		_gameplayClient.OnMatchEnded(OnMatchEnded);
	}

	public void SetTourMatchRewardHandler(MatchRewardHandler rewardHandler)
	{
		_rewardHandler = rewardHandler;
	}

	public void OnApplicationPause(bool pause)
	{
	}

	public void ShowEmojiOnMatchEnd(int publicId, string emojiId)
	{
	}

	public void ShowSpeechOnMatchEnd(int publicId, string emojiId)
	{
	}

	/// <summary>
	/// A getter-only auto-property that nothing in the class assigns, so it always reads false.
	/// </summary>
	public bool MatchEnded { get; }

	private void OnStartMatch(NullMessage message)
	{
		_coroutineWrapper.DispatchAsync(() =>
		{
			_wireframe.DismissLoading("loading");
		});

		Logger.Log(String.Concat("StartMatch!"));
		_gameLoop.Start();
	}

	private void OnMatchEnded(MatchEndedMessage message)
	{
		Logger.Log(String.Concat("Ended match!"));
		// Passes false where the online handler passes true. Tap-to-continue is shown at once
		// because there is no league request to wait for.
		_endMatchVc.SetupResults(message.result, false);
		_endMatchVc.ShowTapToContinue();
		_gameplayViewController.PresentViewController(_endMatchVc);

		_rewardHandler.HandleReward(message);
	}
}
