/*
 * A scene view controller that fronts a GameplayView. Most methods forward straight to the view,
 * so the controller can be handed out under each gameplay interface it implements. It also holds
 * an IMatchHandler, which is a null-object until SetMatchHandler replaces it. Pause events and
 * reward handlers go to that handler. Once the handler reports that the match has ended, emoji and
 * speech requests are rerouted to it instead of the view. Short-lived messages are built through
 * the injected factory.
 */
using UI;
using UnityEngine;
using System;

public class GameplayViewController : SceneViewControllerImplementation<GameplayView>,
	IGameplayViewController,
    IGameplayMessageInterface,
    IGameplayScoresInterface,
    IGameplayShortLivedMessageFactory
{
    ViewControllerFactory _viewControllerFactory;
    private IMatchHandler _matchHandler;

    public GameplayViewController(ViewControllerFactory viewControllerFactory, GameplayView viewPrefab) : base(viewPrefab)
    {
        // The null-object default lets pause, reward and expression calls arrive before a real
        // handler is set.
        _matchHandler = new NullMatchHandler();
        _viewControllerFactory = viewControllerFactory;
    }

    /// <summary>
    /// The finalizer runs at garbage collection and only logs; it does not touch the view.
    /// </summary>
    ~GameplayViewController()
    {
        Logger.Log("Destroy GameplayViewController");
    }

    public override void Present()
    {
    }

    public override void Dismiss()
    {
    }

    public override void OnApplicationPause(bool pause)
    {
        _matchHandler.OnApplicationPause(pause);
    }

    public void SetMatchHandler(IMatchHandler matchHandler)
    {
        _matchHandler = matchHandler;
    }

    /// <summary>
    /// Forwards to whichever handler is current, so it must run after SetMatchHandler to reach the
    /// real handler.
    /// </summary>
    public void SetRewardHandler(MatchRewardHandler rewardHandler)
    {
        _matchHandler.SetTourMatchRewardHandler(rewardHandler);
    }

	public void SetupScore(string homeScore, string visitorScore)
	{
        _view.SetupScore(homeScore, visitorScore);
	}

    public void SetupForfeitButton(Action forfeitCallback)
    {
        _view.SetupForfeitButton(forfeitCallback);
    }

    public void SetService(bool isHome)
    {
        _view.SetService(isHome);
    }

    public void Setup(string homeName, string visitorName)
	{
        _view.Setup(homeName, visitorName);
    }

	/// <summary>
	/// After the match has ended, the match handler receives the request and the gameplay view is
	/// not touched.
	/// </summary>
	public void ShowEmoji(int publicId, string emojiId)
    {
        if(_matchHandler.MatchEnded)
        {
            _matchHandler.ShowEmojiOnMatchEnd(publicId, emojiId);
            return;
        }

        _view.ShowEmoji(publicId, emojiId);
    }

    /// <summary>
    /// Uses the same match-end rerouting as ShowEmoji.
    /// </summary>
    public void ShowSpeech(int publicId, string emojiId)
    {
        if(_matchHandler.MatchEnded)
        {
            _matchHandler.ShowSpeechOnMatchEnd(publicId, emojiId);
            return;
        }

        _view.ShowSpeech(publicId, emojiId);
    }

    public void SetupSkipCallback(Action skipCallback) 
	{
		_view.SetupSkipCallback(skipCallback);
	}

	public Camera UICamera() 
	{
        return _view.UICamera();
	}

	public IStaminaView GetStaminaView()
	{
        return _view.GetStaminaView();
	}

    public void ShowScores()
    {
        _view.ShowScores();
    }

    public void HideScores()
    {
        _view.HideScores();
    }

    public void ShowMessage(string message, UIMessageType type)
    {
        _view.ShowMessage(message, type);
    }

    public void SetupHomeScore(string homeScore, string visitorScore)
    {
        _view.SetupHomeScore(homeScore, visitorScore);
    }

    public void SetupOpponentScore(string homeScore, string visitorScore)
    {
        _view.SetupOpponentScore(homeScore, visitorScore);
    }

    public void SetServeSpeed(float speed, bool myServe)
    {
        _view.SetServeSpeed(speed, myServe);
    }

    public void SetExpressionHandler(int publicId, ExpressionHandler expressionHandler)
    {
        _view.SetExpressionHandler(publicId, expressionHandler);
    }

    public void ChangeMuteStatus()
    {
        _view.ChangeMuteStatus();
    }

    /// <summary>
    /// Each call builds a new controller and sets its text. The controller is not kept here, so the
    /// caller owns it and its view's destruction.
    /// </summary>
    public IGameplayShortLivedMessageViewController ShowShortLivedMessage(string message)
	{
		IGameplayShortLivedMessageViewController controller = _viewControllerFactory.CreateGameplayShortLivedMessageViewController();

		controller.Setup(message);

		return controller;
	}
}
