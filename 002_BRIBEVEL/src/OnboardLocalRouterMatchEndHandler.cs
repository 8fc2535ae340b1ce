/*
 * Finishes an onboarding tutorial step when a local match ends. If the local player won, it asks
 * the tutorial client to finish the step with a reward and passes the returned data to the
 * callback. If that request fails, it shows a retry popup whose button runs MatchEnded again with
 * the same arguments. A loss calls the callback with null right away.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OnboardLocalRouterMatchEndHandler : ILocalRouterMatchEndHandler
{
    private GameplayTutorialClient _client;
    private string _localPlayerId;

    private string _tutorialKey;
    private int _tutorialStep;
    private string _sceneName;

    private App.IAppDelegate _appDelegate;
    private SceneWireframe _wireframe;
    private GameplayMatchServer _matchServer;

    private ClientMatchObjects _cmo;
    public void SetClientMatchObjects(ClientMatchObjects cmo)
    {
        _cmo = cmo;
    }


    public OnboardLocalRouterMatchEndHandler(int tutorialStep, string tutorialKey, string localPlayerId, string sceneName, GameplayTutorialClient client, App.IAppDelegate appDelegate, SceneWireframe wireframe, GameplayMatchServer matchServer)
    {
        _tutorialStep = tutorialStep;
        _tutorialKey = tutorialKey;
        _localPlayerId = localPlayerId;
        _client = client;
        _appDelegate = appDelegate;
        _wireframe = wireframe;
        _sceneName = sceneName;
        _matchServer = matchServer;
    }

    public void MatchEnded(string matchId, string winnerId, string loserId, int winnerPoints, int loserPoints, string replay_url, List<string> forfeiterIds, Action<SimpleJson.JsonObject> callback)
    {
        // Calls Equals on winnerId, so winnerId must be non-null.
        if (winnerId.Equals(_localPlayerId))
        {
            _client.FinishTutorialStepWithReward(_tutorialKey, _tutorialStep, params_data =>
            {
                callback.Invoke(params_data);
            }, (error, params_data) =>
            {
                // Each failure builds a new popup. The retry button dismisses and destroys it
                // before trying again, so repeated failures do not stack popups.
                var retryPopupVc = _appDelegate.GetBasicVcFactory().CreateGenericPopupViewController() as GenericPopupViewController;
                retryPopupVc.Setup(BRIBEVEL.Modules.LocalizationManager.Instance.GetLocalizedString("build_connection_error_title"), BRIBEVEL.Modules.LocalizationManager.Instance.GetLocalizedString("build_connection_error_message"));
                retryPopupVc.SetupSingleButton(BRIBEVEL.Modules.LocalizationManager.Instance.GetLocalizedString("build_popup_try_again_button"), () =>
                {
                    retryPopupVc.DismissViewController();
                    retryPopupVc.Destroy();
                    // Retries have no limit, and each one waits for a tap from the user.
                    MatchEnded(matchId, winnerId, loserId, winnerPoints, loserPoints, replay_url, forfeiterIds, callback);
                }, null);
                _wireframe.CurrentViewController.AttachViewController(retryPopupVc);
            }, false);

        }
        else
        {
            // On a loss there is no step to finish, so the callback gets null.
            callback.Invoke(null);
        }
    }

    /// <summary>
    /// Destroys each object in the list through Unity's Destroy.
    /// </summary>
    private void DestroyGameplayObjects(List<GameObject> gameObjects)
    {
        foreach (GameObject go in gameObjects)
        {
            MonoBehaviour.Destroy(go);
        }
    }
}
