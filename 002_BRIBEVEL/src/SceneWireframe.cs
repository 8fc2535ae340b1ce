/*
 * Coordinates the scene view controller on screen, a shared loading overlay, connection error
 * popups and friend-invite notifications. Requests for the loading overlay are tracked by
 * requester id in a TaskBarrier. PresentLoadingView creates the overlay once and adds the
 * requester, and DismissLoading marks that requester done. When the barrier reports completion,
 * the overlay is destroyed and the queued completions run. Errors from several requesters share
 * one popup, and their callbacks queue per requester until the retry button is pressed.
 */
using System;
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using BRIBEVEL.Modules;

public class SceneWireframe : IOverlayMessageDisplayer
{
    /// <summary>
    /// While the loading overlay exists it counts as the current controller, so popups such as the
    /// connection error present on top of it.
    /// </summary>
    public ISceneViewController CurrentViewController
    {
        get
        {
            if (_loadingViewController != null)
                return _loadingViewController;
            else
                return _currentViewController;
        }
    }

    public LoadProgressMap LoadProgressMap { get { return _loadProgressMap; } }

    private IBasicViewControllerFactory _basicViewControllerFactory;

    private ISceneViewController _currentViewController;
    private ILoadingViewController _loadingViewController;
    private FriendInviteNotificationViewController _friendInviteNotificationViewController;

    private TaskBarrier _taskBarrier;
    private LoadProgressMap _loadProgressMap;
    /// <summary>
    /// Retry callbacks queued per requester id while a connection error popup is pending.
    /// </summary>
    private IDictionary<string, List<Action>> _errorCallbacks;
    /// <summary>
    /// True while a connection error popup is on screen, so later errors join its queue instead of
    /// opening another popup.
    /// </summary>
    private bool _presentingConnectionError;

    public SceneWireframe(IBasicViewControllerFactory basicViewControllerFactory)
    {
        _errorCallbacks = new Dictionary<string, List<Action>>();
        _basicViewControllerFactory = basicViewControllerFactory;
        _friendInviteNotificationViewController = basicViewControllerFactory.CreateFriendInviteNotificationViewController();
    }

    public bool isStarting()
    {
        return _currentViewController == null;
    }

    public void PresentViewController(SceneViewController viewController, Action completion = null)
    {
        // The previous controller is dismissed and destroyed before the new one presents. The
        // completion then runs synchronously.
        DismissTopViewController();

        viewController.PresentImplementation();
        _currentViewController = viewController;

        if (completion != null)
            completion();
    }

    public void SetActiveScene(string sceneName)
    {
        var scene = SceneManager.GetSceneByName(sceneName);
        SetActiveScene(scene);
    }

    public void SetActiveScene(Scene scene)
    {
        SceneManager.SetActiveScene(scene);
    }

    public void Start(LoadProgressMap progressMap)
    {
        _loadProgressMap = progressMap;

        // Two requesters share the single overlay: the first creates the barrier, and the second
        // only adds a task to it.
        PresentLoadingView("starting");
        PresentLoadingView("metagame");
    }

    public void Destroy()
    {
        SetActiveScene("GameScene");

        if (_currentViewController != null)
        {
            _currentViewController.Dismiss();
            _currentViewController.Destroy();
        }

        if (_loadingViewController != null)
        {
            _loadingViewController.Destroy();
        }
    }

    public void ShowMessage(string message)
    {
        _basicViewControllerFactory.CreateShortLivedMessage().Setup(message);
    }

    public void PresentConnectionError(string requesterId, Action errorCallback)
    {
        Action runQueuedErrorCallbacks = () =>
        {
            // The queue is copied and cleared before the callbacks run. A callback that reports a
            // new error then queues into a fresh dictionary instead of altering the one being
            // enumerated, which would throw.
            var queuedErrorCallbacks = new Dictionary<string, List<Action>>(_errorCallbacks);
            _errorCallbacks.Clear();

            foreach (var error in queuedErrorCallbacks)
                foreach (var action in error.Value)
                    action();
        };

        // Without a current controller, no popup opens and the flag stays false. The callback
        // still queues and runs only after a later error manages to show a popup.
        if (!_presentingConnectionError)
            PresentConnectionErrorPopup(runQueuedErrorCallbacks);

        if (!_errorCallbacks.ContainsKey(requesterId))
            _errorCallbacks[requesterId] = new List<Action>();

        _errorCallbacks[requesterId].Add(errorCallback);
    }

    public void CancelConnectionError(string requesterId)
    {
        // Drops this requester's queued callbacks. An open popup stays and runs whatever remains
        // queued.
        _errorCallbacks.Remove(requesterId);
    }

    public void PresentLoadingView(string requesterId)
    {
        // The overlay is created once; later requesters only add a task to the existing barrier.
        if (_loadingViewController == null)
        {
            PresentLoading();
        }

        if (_taskBarrier == null)
        {
            _taskBarrier = new TaskBarrier(new List<string>(new string[] { requesterId }));
            _taskBarrier.DestroyCompletionAfterExecution();
            _taskBarrier.ExecuteCompletionManually();
        }
        else
        {
            _taskBarrier.AddTask(requesterId);
        }
    }

    public void DismissLoading(string requesterId, Action completion = null)
    {
        // Any queued connection error callback for this requester is dropped first, even when the
        // requester has no loading task.
        CancelConnectionError(requesterId);

        if (_loadingViewController != null)
        {
            // Overlay visible and requester pending: the task is marked done and the completion
            // queued. Once the barrier reports completion, the overlay is destroyed first and then
            // every queued completion runs.
            if (_taskBarrier != null && _taskBarrier.HasTask(requesterId))
            {
                _taskBarrier.TaskDone(requesterId);

                if (completion != null)
                    _taskBarrier.AddCompletion(completion);

                if (_taskBarrier.CompletedTasks())
                    DismissLoading(() =>
                    {
                        if (_taskBarrier != null)
                            ExecuteTaskCompletion();
                    });
            }
            else if (completion != null)
            {
                // Overlay visible but the requester is unknown to the barrier: the completion runs
                // at once and the overlay stays.
                completion();
            }
        }
        else if (_taskBarrier != null && _taskBarrier.HasTask(requesterId))
        {
            // No overlay but the requester is still pending: same bookkeeping, and the completions
            // run without any overlay teardown.
            _taskBarrier.TaskDone(requesterId);

            if (completion != null)
                _taskBarrier.AddCompletion(completion);

            if (_taskBarrier.CompletedTasks())
                ExecuteTaskCompletion();
        }
        else
        {
            // Nothing is pending for this requester, so the completion runs immediately.
            if (completion != null)
                completion();
        }
    }

    public void AddLoadProgress(ILoadProgress loadProgress)
    {
        // Progress is recorded only while the overlay exists; otherwise the entry is discarded.
        if (_loadingViewController != null)
        {
            if (_loadProgressMap != null)
                _loadProgressMap.AddLoadProgress(loadProgress);
            else
                _loadProgressMap = new LoadProgressMap(loadProgress);

            // The merged map is handed to the overlay again on every add.
            _loadingViewController.SetupLoadProgress(_loadProgressMap);
        }
    }

    public void OnApplicationFocus(bool focus)
    {
        if (_currentViewController != null)
            _currentViewController.OnApplicationFocus(focus);
    }

    public void OnApplicationPause(bool pause)
    {
        if (_currentViewController != null)
            _currentViewController.OnApplicationPause(pause);
    }

    public void SetupPushNotification(MetagameBattleRequestsClient battleRequestsClient, MetagamePictureClient pictureClient)
    {
        _friendInviteNotificationViewController.Setup(battleRequestsClient, pictureClient);
    }

    public void SetNotificationClickBehaviour(INotificationClickBehaviour notificationClickBehaviour)
    {
        _friendInviteNotificationViewController.SetNotificationClickBehaviour(notificationClickBehaviour);
    }

    public IBattleRequestObserver GetPushNotificationObservee()
    {
        return _friendInviteNotificationViewController;
    }

    public void NotifyPendingFriendBattlesRequests()
    {
        _friendInviteNotificationViewController.NotifyPendingRequests();
    }

    private void DismissTopViewController()
    {
        if (_currentViewController != null)
        {
            _currentViewController.DismissImplementation();
            _currentViewController.Destroy();
            _currentViewController = null;
        }
    }

    private void PresentConnectionErrorPopup(Action callErrorCallbacks)
    {
        if (CurrentViewController != null)
        {
            _presentingConnectionError = true;

            var popupVc = _basicViewControllerFactory.CreateGenericPopupViewController();

            var defaultLanguage = LocalizationManager.Instance;
            popupVc.Setup(defaultLanguage.GetLocalizedString("build_connection_error_title"), defaultLanguage.GetLocalizedString("build_connection_error_message"));
            // The button clears the flag before running the queue, so a callback that reports a
            // fresh error can open a new popup.
            popupVc.SetupSingleButton(defaultLanguage.GetLocalizedString("build_popup_try_again_button"), () =>
            {
                popupVc.DismissViewController();
                popupVc.Destroy();
                _presentingConnectionError = false;
                callErrorCallbacks();
            });

            CurrentViewController.PresentViewController(popupVc);
        }
    }

    private void ExecuteTaskCompletion()
    {
        // The barrier and progress map are cleared after the completions run. The next
        // PresentLoadingView then builds a new barrier, and the next AddLoadProgress builds a new
        // map.
        _taskBarrier.ExecuteCompletion();
        _taskBarrier = null;
        _loadProgressMap = null;
    }

    private void PresentLoading()
    {
        if (_loadingViewController == null)
        {
            _loadingViewController = _basicViewControllerFactory.CreateLoadingViewController();
            _loadingViewController.PresentImplementation();
        }
    }

    private void DismissLoading(Action completion)
    {
        Logger.Log("Dismiss loading");
        // Assumes the overlay exists; both callers check _loadingViewController first.
        _loadingViewController.DismissImplementation();
        _loadingViewController.Destroy();
        _loadingViewController = null;

        if (completion != null)
            completion();
    }
}
