/*
 * Hosts the gameplay HUD canvas and routes calls to subviews that are injected after Awake. Timed
 * notices for serve speed, score changes and text messages go through a FIFO queue. Each notice is
 * wrapped with an exposure time and start and complete actions, and DOTween sequences show the
 * notices one after another. Only one wrapper of each message type may sit in the queue at once,
 * so a request whose type is already queued is dropped. Expression handlers are kept per player
 * public id and receive emoji, speech and mute calls.
 */
using System.Collections;
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class GameplayView : CanvasView, IGameplayView
{
    // Views
    private IGameplayMessageView _messageView;
    private IGameplayScoresView _scoresView;
    private IGameplayScoreChangeView _scoreChangeView;
    private IServeSpeedView _serveSpeedView;
    /// <summary>
    /// The head of the queue is the notice currently showing. It stays queued until its sequence
    /// completes, so deduplication and chaining both see it.
    /// </summary>
    private Queue<UIMessageWrapper> _messageQueue;
    private Dictionary<int, ExpressionHandler> _expressionHandlers;

    /// <summary>
    /// Null-object defaults let message, score and score-change calls arrive before the Set...View
    /// methods inject the real subviews.
    /// </summary>
    private void Awake()
    {
        _messageQueue = new Queue<UIMessageWrapper>();
        _messageView = new NullGameplayMessageView();
        _scoresView = new NullGameplayScores();
        _scoreChangeView = new NullGameplayScoreChange();
        _expressionHandlers = new Dictionary<int, ExpressionHandler>();
    }

    public IStaminaView GetStaminaView()
    {
        return _scoresView.GetStaminaView();
    }

    public void SetMessageView(IGameplayMessageView messageView)
    {
        _messageView = messageView;
        _messageView.SetParent(this.transform);
    }

    public void SetScoresView(IGameplayScoresView scoresView)
    {
        _scoresView = scoresView;
        _scoresView.SetParent(this.transform);
    }

    public void SetScoreChangeAnimationView(IGameplayScoreChangeView scoreChangeView)
    {
        _scoreChangeView = scoreChangeView;
        _scoreChangeView.SetParent(this.transform);
    }

    public void SetServeSpeedView(IServeSpeedView view)
    {
        _serveSpeedView = view;
        _serveSpeedView.SetParent(this.transform);
    }

    /// <summary>
    /// A handler stored for the same id is replaced. The handler is parented to this canvas and
    /// given the CanvasScaler reference resolution, so this object needs a CanvasScaler.
    /// </summary>
    public void SetExpressionHandler(int publicId, ExpressionHandler expressionHandler)
    {
        _expressionHandlers[publicId] = expressionHandler;

        expressionHandler.SetParent(this.transform);
        expressionHandler.SetReferenceResolution(GetComponent<CanvasScaler>().referenceResolution);
    }

    public void ChangeMuteStatus()
    {
        foreach (ExpressionHandler item in _expressionHandlers.Values)
        {
            item.ChangeMuteStatus();
        }
    }

    /// <summary>
    /// The id must have been registered through SetExpressionHandler, or the dictionary indexer
    /// throws KeyNotFoundException.
    /// </summary>
    public void ShowEmoji(int publicId, string emojiId)
    {
        _expressionHandlers[publicId].SetupEmojiBubble(emojiId);
    }

    public void ShowSpeech(int publicId, string emojiId)
    {
        _expressionHandlers[publicId].SetupSpeechBubble(emojiId);
    }

    public Camera UICamera()
    {
        return Camera;
    }

    public void SetViewAsChild(GameObject view)
    {
        view.transform.SetParent(transform, false);
    }

    public void Setup(string homeName, string visitorName)
    {
        _scoresView.Setup(homeName, visitorName);
        _scoreChangeView.SetNames(homeName, visitorName);
    }

    public void SetServeSpeed(float speed, bool myServe)
    {
        // Shown for one second, with the speed passed through unchanged to the serve speed view.
        UIMessageWrapper wrapper = new UIMessageWrapper(1f, UIMessageType.MessageServeSpeed, () => {
            _serveSpeedView.SetServeSpeed(speed, myServe);
        }, () => {
            // Triggered when mesage duration has expired
        });
        EnqueueUIMessage(wrapper);
    }

    public void SetupScore(string homeScore, string visitorScore)
    {
        _scoresView.SetupScore(homeScore, visitorScore);
    }

    public void SetupHomeScore(string homeScore, string visitorScore)
    {
        // Score notices last 2.6 seconds. This method and SetupOpponentScore share the
        // MessageScoreChanged type, so one is dropped while the other is queued.
        UIMessageWrapper wrapper = new UIMessageWrapper(2.6f, UIMessageType.MessageScoreChanged, () => {
            _scoreChangeView.SetPlayerScored(homeScore, visitorScore);
        }, () => {
            // Triggered when mesage duration has expired
        });
        EnqueueUIMessage(wrapper);
    }

    public void SetupOpponentScore(string homeScore, string visitorScore)
    {
        UIMessageWrapper wrapper = new UIMessageWrapper(2.6f, UIMessageType.MessageScoreChanged, () => {
            _scoreChangeView.SetOpponentScored(homeScore, visitorScore);
        }, () => {
            // Triggered when mesage duration has expired
        });
        EnqueueUIMessage(wrapper);
    }

    public void SetupSkipCallback(Action skipCallback)
    {
        _scoresView.SetupSkipCallback(skipCallback);
    }

    public void SetupForfeitButton(Action forfeitCallback)
    {
        _scoresView.SetupForfeitButton(forfeitCallback);
    }

    public void SetService(bool isHome)
    {
        _scoresView.SetService(isHome);
    }

    public void ShowScores()
    {
        _scoresView.ShowScores();
    }

    public void HideScores()
    {
        _scoresView.HideScores();
    }

    /// <summary>
    /// The message view is activated at start and hidden after 1.5 seconds. The caller's type
    /// controls deduplication, so two texts of the same type cannot be queued together.
    /// </summary>
    public void ShowMessage(string message, UIMessageType type)
    {
        UIMessageWrapper wrapper = new UIMessageWrapper(1.5f, type, () => {
            _messageView.SetActive(true);
            _messageView.SetMessage(message);
        }, () => {
            _messageView.SetActive(false);
        });
        EnqueueUIMessage(wrapper);
    }

    /// <summary>
    /// Only an empty queue starts a sequence directly; otherwise the completion of the running
    /// sequence chains to the new wrapper. Example: enqueue A, then B. A starts at once, and B
    /// starts when A's interval ends.
    /// </summary>
    private void EnqueueUIMessage(UIMessageWrapper wrapper)
    {
        if (!CanShowMessage(wrapper.MessageType))
        {
            return;
        }
        if (_messageQueue.Count > 0)
        {
            // Wait for other messages to be presented
            _messageQueue.Enqueue(wrapper);
        }
        else
        {
            _messageQueue.Enqueue(wrapper);
            CreateAction(wrapper);
        }
    }

    /// <summary>
    /// The sequence contains only a wait of ExposureTime. OnStart runs the wrapper's start action
    /// when playback begins, and OnComplete removes the head and starts the next wrapper.
    /// </summary>
    private void CreateAction(UIMessageWrapper wrapper)
    {
        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(wrapper.ExposureTime);
        sequence.OnStart(() =>
        {
            wrapper.OnStartAction();
        });
        sequence.OnComplete(() =>
        {
            // Dequeue removes the wrapper that just finished, because only the queue head is ever
            // given a sequence.
            _messageQueue.Dequeue().OnCompleteAction();

            // Trigger next in queue
            if (_messageQueue.Count > 0)
            {
                UIMessageWrapper nextWrapper = _messageQueue.Peek();
                CreateAction(nextWrapper);
            }
        });
    }

    /// <summary>
    /// The scan includes the head that is showing, so a type stays blocked until its notice has
    /// finished.
    /// </summary>
    private bool CanShowMessage(UIMessageType type)
    {
        foreach (UIMessageWrapper wrapper in _messageQueue)
        {
            if (wrapper.MessageType == type)
            {
                return false;
            }
        }
        return true;
    }
}
