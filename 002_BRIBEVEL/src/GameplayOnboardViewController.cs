/*
 * Runs the scripted startup onboarding. Present reads the saved step of the startup tutorial and
 * opens a chain of a dialog and then a goal screen. The last button in that chain starts the
 * GameLoop. FinishPracticeForPoints and FinishPracticeForStrongStroke stop the loop, mark step 0
 * or step 1 done and open the next chain. That chain ends in the callbacks set through the two
 * Goto setters. Cleanup destroys the current loop and runs the destroy callback at most once, and
 * Recycle uses it to swap in a new loop.
 */
using System;
using BRIBEVEL.Modules;
using UI;
using UnityEngine;

public class GameplayOnboardViewController : SceneViewControllerImplementation<GameplayBasicView>, IGameplayOnboardViewController, IGameplayShortLivedMessageFactory
{
    private GameLoop _gameLoop;
    private SceneWireframe _sceneWireframe;
    private ViewControllerFactory _viewControllerFactory;
    private ITennisAnalytics _analytics;
    private GameplayTutorialClient _tutorialClient;

    /// <summary>
    /// Set by SetGotoGameplayOnboardForStrongStroke and run with no null check at the end of
    /// FinishPracticeForPoints; the same holds for the part-three callback in
    /// FinishPracticeForStrongStroke.
    /// </summary>
    private Action _gotoPracticeOnboardPartTwo;
    private Action _gotoPracticeOnboardPartThree;
    private Action _destroyGameObjectsCallback;

    public GameplayOnboardViewController(GameLoop gameLoop, SceneWireframe sceneWireframe,
        GameplayBasicView viewPrefab, ViewControllerFactory viewControllerFactory,
        GameplayTutorialClient tutorialClient, ITennisAnalytics analytics) : base(viewPrefab)
    {
        _analytics = analytics;
        _gameLoop = gameLoop;
        _sceneWireframe = sceneWireframe;
        _viewControllerFactory = viewControllerFactory;
        _tutorialClient = tutorialClient;
    }
    
    public void SetGotoGameplayOnboardForStrongStroke(Action callback)
    {
        _gotoPracticeOnboardPartTwo = callback;
    }

    public void SetGotoPracticeOnboardPartThree(Action callback)
    {
        _gotoPracticeOnboardPartThree = callback;
    }

    public void SetDestroyObjectsCallback(Action destroyGameObjectsCallback)
    {
        _destroyGameObjectsCallback = destroyGameObjectsCallback;
    }

    public override void Present()
    {
        _sceneWireframe.DismissLoading("loading", null);
        TutorialDialogViewController vc = _viewControllerFactory.CreateTutorialDialogViewController();
        // Step 0 is welcome, then a score goal of 1000, then the loop starts. Step 1 is the
        // strong-shot dialog, then a goal of 4 shots, then StartOnboardForStrongStroke. Any other
        // value skips Setup, yet vc is still presented below.
        switch (_tutorialClient.GetTutorialStep(Tutorials.GAMEPLAY_STARTUP_TUTORIAL))
        {
            case 0:
                vc.Setup(LocalizationManager.Instance.GetLocalizedString("tutorial_dialog_welcome"), () =>
                {
                    // The first press does not close the dialog: it swaps in the score text and
                    // installs a dismiss callback that carries the next step of the chain.
                    vc.SetNextText(LocalizationManager.Instance.GetLocalizedString("tutorial_dialog_score", 1000));
                    vc.SetDismissCallback(() =>
                    {
                        vc.DismissViewController();
                        vc.Destroy();
                        TutorialGoalViewController tgvc = _viewControllerFactory.CreateTutorialGoalViewController();
                        tgvc.Setup(LocalizationManager.Instance.GetLocalizedString("tutorial_goal_score", 1000), () =>
                        {
                            tgvc.DismissViewController();
                            tgvc.Destroy();
                            Logger.Log("StartOnboardForStrokePoints!");
                            _gameLoop.Start();
                            _analytics.TutorialStartTrainingMatch();
                        });
                        PresentViewController(tgvc);
                        // This runs later, inside the callback, so it overwrites the value 1 that
                        // Present sets synchronously at its end.
                        _analytics.SetOnboardMemory(2);
                        _analytics.TutorialLetsHitBallsScreen();
                    });
                });
                break;
            case 1:
                vc.Setup(LocalizationManager.Instance.GetLocalizedString("tutorial_dialog_shots", 4), () =>
                {
                    vc.DismissViewController();
                    vc.Destroy();
                    TutorialGoalViewController tgvc = _viewControllerFactory.CreateTutorialGoalViewController();
                    tgvc.Setup(LocalizationManager.Instance.GetLocalizedString("tutorial_goal_shots", 4), () =>
                    {
                        tgvc.DismissViewController();
                        tgvc.Destroy();
                        StartOnboardForStrongStroke();
                    });
                    PresentViewController(tgvc);
                });
                // For step 1 this event is sent during Present, before TutorialWelcomeScreen.
                _analytics.TutorialHitStrongShotsScreen();
                break;
        }
        // Reached for every step value, so the welcome analytics event and onboard memory 1 are
        // recorded for step 1 as well.
        PresentViewController(vc);
        _analytics.TutorialWelcomeScreen();
        _analytics.SetOnboardMemory(1);
    }

    public override void Dismiss()
    {
        Cleanup();
    }

    public void FinishPracticeForPoints()
    {
        _gameLoop.Stop();
        // Marks step 0 as finished. The empty completion callback means the dialogs below open
        // without waiting for the result.
        _tutorialClient.FinishTutorialStep(TutorialUtils.GetTutorialId(Tutorials.GAMEPLAY_STARTUP_TUTORIAL), 0, () => { });
        TutorialDialogViewController vc = _viewControllerFactory.CreateTutorialDialogViewController();
        vc.Setup(LocalizationManager.Instance.GetLocalizedString("tutorial_dialog_shots", 4), () =>
        {
            vc.DismissViewController();
            vc.Destroy();
            TutorialGoalViewController tgvc = _viewControllerFactory.CreateTutorialGoalViewController();
            tgvc.Setup(LocalizationManager.Instance.GetLocalizedString("tutorial_goal_shots", 4), () =>
            {
                tgvc.DismissViewController();
                tgvc.Destroy();
                _gotoPracticeOnboardPartTwo();
            });
            PresentViewController(tgvc);
        });
        PresentViewController(vc);
        _analytics.TutorialHitStrongShotsScreen();
    }

    public void FinishPracticeForStrongStroke()
    {
        _gameLoop.Stop();
        // Marks step 1 as finished, using the same pattern as FinishPracticeForPoints.
        _tutorialClient.FinishTutorialStep(TutorialUtils.GetTutorialId(Tutorials.GAMEPLAY_STARTUP_TUTORIAL), 1, () => { });
        TutorialDialogViewController vc = _viewControllerFactory.CreateTutorialDialogViewController();
        vc.Setup(LocalizationManager.Instance.GetLocalizedString("tutorial_dialog_points", 2), () =>
        {
            vc.DismissViewController();
            vc.Destroy();
            TutorialGoalViewController tgvc = _viewControllerFactory.CreateTutorialGoalViewController();
            tgvc.Setup(LocalizationManager.Instance.GetLocalizedString("tutorial_goal_points", 2), () =>
            {
                // Runs first, so the loop is destroyed and the destroy callback has run before
                // control moves to part three. Because Cleanup clears the callback, a later
                // Dismiss does not run it again.
                Cleanup();

                tgvc.DismissViewController();
                tgvc.Destroy();
                _gotoPracticeOnboardPartThree();
            });
            PresentViewController(tgvc);
        });
        PresentViewController(vc);
        _analytics.TutorialTournamentFinalScreen();
    }

    /// <summary>
    /// The old loop and callback are cleaned up before the new ones are stored, so the next Cleanup
    /// or Dismiss acts on the new loop.
    /// </summary>
    public void Recycle(GameLoop gameLoop, Action destroyGameObjectsCallback)
    {
        Cleanup();
        _gameLoop = gameLoop;
        _destroyGameObjectsCallback = destroyGameObjectsCallback;
    }

    private void Cleanup()
    {
        // Unity's bool conversion on an Object is false for null and for destroyed objects, so a
        // loop that is already gone is skipped.
        if (_gameLoop)
        {
            GameObject.Destroy(_gameLoop.gameObject);
        }
        _destroyGameObjectsCallback?.Invoke();
        // Cleared so that a second Cleanup does not run the same callback twice.
        _destroyGameObjectsCallback = null;
    }

    public void SetViewAsChild(GameObject view)
    {
        _view.SetViewAsChild(view);
    }

    public void StartOnboardForStrongStroke()
    {
        Logger.Log("StartOnboardForStrongStroke!");
        // Restarts the same loop that FinishPracticeForPoints stopped, because nothing in between
        // replaces _gameLoop.
        _gameLoop.Start();
    }

    public override void OnApplicationFocus(bool focus)
    {
    }

    public override void OnApplicationPause(bool pause)
    {
    }

    /// <summary>
    /// Each call creates a new controller and sets its text, but does not present it; the caller
    /// gets it back to handle.
    /// </summary>
    public IGameplayShortLivedMessageViewController ShowShortLivedMessage(string message)
    {
        IGameplayShortLivedMessageViewController gslmvc = _viewControllerFactory.CreateGameplayShortLivedMessageViewController();
        gslmvc.Setup(message);
        return gslmvc;
    }
}
