/*
 * Plays back a recorded match. Starting runs the game loop and then dismisses the loading view.
 * The replay-end message sets the ended flag and presents the replay end screen with the message's
 * scores. No reward handler is kept, and pause, emoji and speech calls are ignored.
 */
using System;

public class ReplayMatchHandler: IMatchHandler
{
	private GameLoop _gameLoop;
	private IGameplayClient _gameplayClient;
	private GameplayViewController _gameplayViewController;
	private EndReplayMatchViewController _matchEndViewController;
	private SceneWireframe _wireframe;
	private CoroutineWrapper _coroutineWrapper;

	private bool _matchEnded;

	public ReplayMatchHandler (GameLoop gameLoop, IGameplayClient gameplayClient, GameplayViewController gameplayViewController, EndReplayMatchViewController matchEndViewController, SceneWireframe wireframe, CoroutineWrapper coroutineWrapper)
	{
		_gameLoop = gameLoop;
		_gameplayClient = gameplayClient;
		_gameplayViewController = gameplayViewController;
		_matchEndViewController = matchEndViewController;
		_wireframe = wireframe;
		_coroutineWrapper = coroutineWrapper;

		_gameplayClient.OnMatchStarted(OnStartMatch);
		_gameplayClient.OnReplayMatchEnded(OnMatchEnded);
	}

    /// <summary>
    /// The given reward handler is discarded.
    /// </summary>
    public void SetTourMatchRewardHandler(MatchRewardHandler rewardHandler)
    {
    }

    public void OnApplicationPause (bool pause)
	{
	}

	public void ShowEmojiOnMatchEnd (int publicId, String emojiId)
	{
	}

	public void ShowSpeechOnMatchEnd(int publicId, string emojiId)
	{
	}

	public bool MatchEnded => _matchEnded;

	private void OnStartMatch (NullMessage message)
	{
		Logger.Log (String.Concat ("StartMatch!"));
		// Unlike the other handlers, the game loop starts before the loading dismissal is
		// dispatched.
		_gameLoop.Start ();

		_coroutineWrapper.DispatchAsync(() =>
		{
			_wireframe.DismissLoading("loading");
		});
	}

	private void OnMatchEnded (ReplayMatchEndedMessage message)
	{
		// Registered through OnReplayMatchEnded, and reads scores rather than per-player results.
		_matchEnded = true;
		_matchEndViewController.SetupResults (message.scores);
		_gameplayViewController.PresentViewController (_matchEndViewController);
	}
}
