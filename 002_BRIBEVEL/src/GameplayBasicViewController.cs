/*
 * Runs the gameplay scene. Present starts the shared GameLoop and then dismisses the "loading"
 * overlay through the scene wireframe. Dismiss destroys the loop's GameObject and then runs the
 * callback registered with SetDestroyObjectsCallback, so that setter must be called before
 * Dismiss. When the app goes into pause, analytics records an interrupted training camp.
 */
using System;
using UI;
using UnityEngine;

public class GameplayBasicViewController : SceneViewControllerImplementation<GameplayBasicView>
{
    private GameLoop _gameLoop;
    private SceneWireframe _sceneWireframe;
    private ITennisAnalytics _analytics;

    private Action _destroyGameObjectsCallback;

    public GameplayBasicViewController(GameLoop gameLoop, SceneWireframe sceneWireframe, GameplayBasicView viewPrefab,
        ITennisAnalytics analytics) : base(viewPrefab)
    {
        _analytics = analytics;
        _gameLoop = gameLoop;
        _sceneWireframe = sceneWireframe;
    }

    public void SetDestroyObjectsCallback(Action destroyGameObjectsCallback)
    {
        _destroyGameObjectsCallback = destroyGameObjectsCallback;
    }

    public override void Present()
    {
        StartMatch();
    }

    public override void Dismiss()
    {
        GameObject.Destroy(_gameLoop.gameObject);
        // The callback is invoked with no null check, so SetDestroyObjectsCallback must have run
        // before Dismiss.
        _destroyGameObjectsCallback();
    }

    public Camera UICamera()
    {
        return _view.UICamera();
    }

    public void SetViewAsChild(GameObject view)
    {
        _view.SetViewAsChild(view);
    }

    private void StartMatch()
    {
        Logger.Log("StartMatch!");
        _gameLoop.Start();
        _sceneWireframe.DismissLoading("loading", null);
    }

    public override void OnApplicationFocus(bool focus)
    {
    }

    public override void OnApplicationPause(bool pause)
    {
        // Only the pause transition (true) is reported; resuming passes false and records nothing.
        if (pause)
        {
            _analytics.TrainingCampInterruptedOnApplicationPause();
        }
    }
}
