/*
 * Drives the onboarding gameplay screen: it passes score, serve and name updates to sub-views set
 * from outside, switches the tutorial panels on and off, and plays timed pop-up messages one after
 * another. The score and score-change views start as null objects in Awake. The Set...View methods
 * replace them and reparent each new view under this canvas. Messages go through a first-in,
 * first-out queue whose head is the message on screen. Each message runs in its own DOTween
 * sequence, and the next one is started from the completion of the one before.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class OnboardGameplayView : CanvasView, IGameplayView, IGameplayBasicView
{
    [SerializeField]
    private GameObject _genericMessageView;
    [SerializeField]
    private Text _genericMessageLabel;

    [SerializeField]
    private GameObject _panelBackground;
    [SerializeField]
    private GameObject _panelWelcome;
    [SerializeField]
    private GameObject _panelLetsServe;
    [SerializeField]
    private GameObject _panelAnimationPullAndHoldSlingshot;
    [SerializeField]
    private GameObject _panelAnimationReleaseWithinBlueArea;
    [SerializeField]
    private GameObject _panelAnimationServeCrossCourt;
    [SerializeField]
    private GameObject _panelLetsPlayNormalMatch;
    [SerializeField]
    private GameObject _panelTopMessage;
    [SerializeField]
    private Text _labelTopMessage;

    [SerializeField]
    private AnimatedImageView _pullAndHoldView;
    [SerializeField]
    private AnimatedImageView _releaseWithinBlueAreaView;
    [SerializeField]
    private AnimatedImageView _serveCrossCourtView;

    /// <summary>
    /// Until the Set...View methods run, these hold the null objects made in Awake, so early calls
    /// reach those objects instead of a null reference.
    /// </summary>
    private IGameplayScoresView _scoresView;
    private IGameplayScoreChangeView _scoreChangeView;
    private IServeSpeedView _serveSpeedView;

    /// <summary>
    /// Set by SetupCallbacks and invoked directly by PressedBackgroundPanel, so SetupCallbacks must
    /// run before the background can be pressed.
    /// </summary>
    private Action _pressedBackgroundPanel;

    /// <summary>
    /// Holds the pending messages plus the one on screen. The head stays in the queue until its
    /// sequence completes, so a non-empty queue means a sequence is already running.
    /// </summary>
    private Queue<UIMessageWrapper> _messageQueue;

    /// <summary>
    /// Awake runs before Start, so Setup, ShowScores and the score methods have objects to call
    /// before real views are set.
    /// </summary>
    private void Awake()
    {
        _scoresView = new NullGameplayScores();
        _scoreChangeView = new NullGameplayScoreChange();
    }

    void Start()
    {
        _genericMessageView.SetActive(false);
        // The queue is only created here, so messages can be queued only after Start has run.
        _messageQueue = new Queue<UIMessageWrapper>();
    }

    /// <summary>
    /// The background moves first and the top message second, which leaves the top message as the
    /// last child, drawn above the background and its other siblings.
    /// </summary>
    public void SetAnimatedViewsAsLastSibling()
    {
        _panelBackground.transform.SetAsLastSibling();
        _panelTopMessage.transform.SetAsLastSibling();
    }

    public void SetupCallbacks(Action pressedBackgroundPanel)
    {
        _pressedBackgroundPanel = pressedBackgroundPanel;
    }

    public void SetScoreChangeAnimationView(IGameplayScoreChangeView scoreChangeView)
    {
        _scoreChangeView = scoreChangeView;
        // Reparenting under this canvas makes the new view render as part of this screen.
        _scoreChangeView.SetParent(this.transform);
    }

    public void SetScoresView(IGameplayScoresView scoresView)
    {
        _scoresView = scoresView;
        _scoresView.SetParent(this.transform);
    }

    public void SetServeSpeedView(IServeSpeedView serveSpeedView)
    {
        _serveSpeedView = serveSpeedView;
        _serveSpeedView.SetParent(this.transform);
    }

    public Camera UICamera()
    {
        return this.Camera;
    }

    public void SetViewAsChild(GameObject view)
    {
        // With worldPositionStays false, the view keeps its local position, rotation and scale
        // relative to this transform rather than its world placement.
        view.transform.SetParent(this.transform, false);
    }

    public void Setup(string homeName, string visitorName)
    {
        _scoresView.Setup(homeName, visitorName);
        _scoreChangeView.SetNames(homeName, visitorName);
    }

    public void SetupScore(string homeScore, string visitorScore)
    {
        _scoresView.SetupScore(homeScore, visitorScore);
    }

    public void SetService(bool isHome)
    {
        _scoresView.SetService(isHome);
    }

    /// <summary>
    /// Each object goes to its AnimatedImageView, which reparents it into that view's slot.
    /// </summary>
    public void SetAnimatedViews(GameObject pullAndHold, GameObject releaseWithinBlueArea, GameObject serveCrossCourt)
    {
        _pullAndHoldView.SetAnimatedImage(pullAndHold);
        _releaseWithinBlueAreaView.SetAnimatedImage(releaseWithinBlueArea);
        _serveCrossCourtView.SetAnimatedImage(serveCrossCourt);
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
    /// Generic messages stay up for 1.5 seconds. The label text is set when the message reaches the
    /// front of the queue, not when it is queued.
    /// </summary>
    public void ShowMessage(string message, UIMessageType type)
    {
        UIMessageWrapper wrapper = new UIMessageWrapper(
            exposureTime: 1.5f, 
            type: type, 
            onStartAction: () => {
                _genericMessageView.SetActive(true);
                _genericMessageLabel.text = message;
            }, 
            onCompleteAction: () =>
            {
                _genericMessageView.SetActive(false);
            }
        );

        EnqueueUIMessage(wrapper);
    }

    /// <summary>
    /// Score-change messages last 2.6 seconds and share the queue with generic messages, so a score
    /// change queued behind a generic message waits out its 1.5 seconds first.
    /// </summary>
    public void SetupHomeScore(string homeScore, string visitorScore)
    {
        UIMessageWrapper wrapper = new UIMessageWrapper(
            exposureTime: 2.6f, 
            type: UIMessageType.MessageScoreChanged, 
            onStartAction: () => {
                _scoreChangeView.SetPlayerScored(homeScore, visitorScore);
            }, 
            onCompleteAction: () =>
            {
                // nothing yet, but we could do things
            }
        );

        EnqueueUIMessage(wrapper);
    }

    public void SetupOpponentScore(string homeScore, string visitorScore)
    {
        UIMessageWrapper wrapper = new UIMessageWrapper(
            exposureTime: 2.6f, 
            type: UIMessageType.MessageScoreChanged, 
            onStartAction: () => {
                _scoreChangeView.SetOpponentScored(homeScore, visitorScore);                
            }, 
            onCompleteAction: () =>
            {
                // nothing yet, but we could do things
            }
        );

        EnqueueUIMessage(wrapper);
    }

    public void SetServeSpeed(float speed, bool myServe)
    {
        // _serveSpeedView has no null default, so SetServeSpeedView must be called before this.
        _serveSpeedView.SetServeSpeed(speed, myServe);
    }

    public void PressedBackgroundPanel()
    {
        _pressedBackgroundPanel();
    }

    /// <summary>
    /// Each Show method turns on the shared background together with its own panel, and the
    /// matching Hide turns both off. Hiding any one panel therefore also turns off the background
    /// that the other panels use.
    /// </summary>
    public void ShowWelcomePanel()
    {
        _panelBackground.SetActive(true);
        _panelWelcome.SetActive(true);
    }
    
    public void HideWelcomePanel()
    {
        _panelBackground.SetActive(false);
        _panelWelcome.SetActive(false);
    }

    public bool IsShowingWelcomePanel()
    {
        // activeInHierarchy is false whenever a parent is inactive, so this reports whether the
        // panel is actually showing, not just its own active flag.
        return _panelWelcome.activeInHierarchy;
    }

    public void ShowLetsServePanel()
    {
        _panelBackground.SetActive(true);
        _panelLetsServe.SetActive(true);
    }

    public void HideLetsServePanel()
    {
        _panelBackground.SetActive(false);
        _panelLetsServe.SetActive(false);
    }

    public bool IsShowingLetsServePanel()
    {
        return _panelLetsServe.activeInHierarchy;
    }

    public void ShowLetsPlayNormalMatch()
    {
        _panelBackground.SetActive(true);
        _panelLetsPlayNormalMatch.SetActive(true);
    }

    public void HideLetsPlayNormalMatch()
    {
        _panelBackground.SetActive(false);
        _panelLetsPlayNormalMatch.SetActive(false);
    }

    public bool IsShowingLetsPlayNormalMatch()
    {
        return _panelLetsPlayNormalMatch.activeInHierarchy;
    }

    public void ShowPullAndHoldAnimationPanel()
    {
        _panelBackground.SetActive(true);
        _panelAnimationPullAndHoldSlingshot.SetActive(true);
    }

    public void HidePullAndHoldAnimationPanel()
    {
        _panelBackground.SetActive(false);
        _panelAnimationPullAndHoldSlingshot.SetActive(false);
    }

    public bool IsShowingPullAndPullAnimationPanel()
    {
        return _panelAnimationPullAndHoldSlingshot.activeInHierarchy;
    }

    public void ShowReleaseWithinBlueAreaAnimationPanel()
    {
        _panelBackground.SetActive(true);
        _panelAnimationReleaseWithinBlueArea.SetActive(true);
    }
    
    public void HideReleaseWithinBlueAreaAnimationPanel()
    {
        _panelBackground.SetActive(false);
        _panelAnimationReleaseWithinBlueArea.SetActive(false);
    }

    public bool IsShowingReleaseWithinBlueAreaAnimationPanel()
    {
        return _panelAnimationReleaseWithinBlueArea.activeInHierarchy;
    }

    public void ShowServeCrossCourtAnimationPanel()
    {
        _panelBackground.SetActive(true);
        _panelAnimationServeCrossCourt.SetActive(true);
    }

    public void HideServeCrossCourtAnimationPanel()
    {
        _panelBackground.SetActive(false);
        _panelAnimationServeCrossCourt.SetActive(false);
    }

    public bool IsShowingServeCrossCourtAnimationPanel()
    {
        return _panelAnimationServeCrossCourt.activeInHierarchy;
    }

    /// <summary>
    /// Also leaves the background off, since each of these Hide calls deactivates it.
    /// </summary>
    public void HideAllAnimationPanels()
    {
        HidePullAndHoldAnimationPanel();
        HideReleaseWithinBlueAreaAnimationPanel();
        HideServeCrossCourtAnimationPanel();
    }

    public void ShowTopPanelMessage(string message)
    {
        // The top message panel does not depend on the background or the message queue; it stays
        // up until HideTopPanelMessage.
        _panelTopMessage.SetActive(true);
        _labelTopMessage.text = message;
    }

    public void HideTopPanelMessage()
    {
        _panelTopMessage.SetActive(false);
        _labelTopMessage.text = string.Empty;
    }

    /// <summary>
    /// Enqueues and calls the action instantly in case the queue was empty before
    /// </summary>
    /// <param name="wrapper"></param>
    private void EnqueueUIMessage(UIMessageWrapper wrapper)
    {
        // A non-empty queue means a sequence is already playing, and its completion will reach
        // this wrapper, so the wrapper is only enqueued.
        if (_messageQueue.Count > 0)
        {
            _messageQueue.Enqueue(wrapper);
            return;
        }

        _messageQueue.Enqueue(wrapper);
        // the queue was empty, start the action chain
        CreateAction(wrapper);
    }

    private void CreateAction(UIMessageWrapper wrapper)
    {
        // Builds one sequence per message: an empty interval of ExposureTime seconds, with the
        // start action fired when the sequence begins and the queue moved on when it ends.
        // Example: A (1.5 s) and B (2.6 s) queued together show A at once, then B from 1.5 s to
        // 4.1 s.
        var sequence = DOTween.Sequence();

        sequence.AppendInterval(wrapper.ExposureTime);

        sequence.OnStart(() => {
            wrapper.OnStartAction.Invoke();
        });

        sequence.OnComplete(() => {
            // Dequeue removes the wrapper this sequence was built for, because the running message
            // is always the head.
            _messageQueue.Dequeue().OnCompleteAction.Invoke(); // clean up the current action
            // peek the next action which we will then create
            if (_messageQueue.Count > 0)
            {
                // Peek, not Dequeue: the next wrapper must stay at the head while it plays, so new
                // messages keep queuing behind it.
                var nextWrapper = _messageQueue.Peek();
                CreateAction(nextWrapper);
            }
        });
    }
}
