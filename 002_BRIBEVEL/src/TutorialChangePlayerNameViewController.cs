/*
 * Tutorial version of the rename screen. An accepted name finishes step 0 of
 * METAGAME_WRAPUP_TUTORIAL, then the screen closes and the caller's callback runs.
 */
using System;
using BRIBEVEL.Modules;
using UI;
using UnityEngine;
using UnityEngine.Analytics;

public class TutorialChangePlayerNameViewController : ChangePlayerNameViewController
{
    public TutorialChangePlayerNameViewController(
        MetagameClientFactory clientFactory,
        IMetagamePlayerCacheReadonly playerCache,
        Func<IGenericPopupViewController> createGenericPopup,
        ChangePlayerNameView viewPrefab,
        ITennisAnalytics analytics) : base(
            clientFactory,
            playerCache,
            createGenericPopup,
            viewPrefab,
            analytics
            )
    {
        _tutorialClient = clientFactory.CreateTutorialClient();

        // Rebinds the view to this class's ChangeName and Dismiss, so the view's actions go
        // through the tutorial flow.
        _view.Setup(ChangeName, Dismiss);
    }

    public override void ChangeName(string name)
    {
        // Keeping the current name skips the server rename but still completes the tutorial step.
        if (name.Equals(_playerCache.Name))
        {
            //Change Name Step 0
            _tutorialClient.FinishTutorialStep(Tutorials.METAGAME_WRAPUP_TUTORIAL, 0, () => { });
            Dismiss();
        }
        else if (ValidateName(name))
        {
            // The tutorial step, analytics and dismissal all wait for the rename callback, so the
            // screen stays open until the rename reports back.
            _metagamePlayerClient.ChangePlayerName(name, () => {
                //Change Name Step 0
                _tutorialClient.FinishTutorialStep(Tutorials.METAGAME_WRAPUP_TUTORIAL, 0, () => { });
                _analytics.TutorialChangeName(name);
                Dismiss();
            });
        }
        else
        {
            _view.ReinforceNamingRules();
        }
    }

    public void Setup(Action dismissCallback)
    {
        _dismissCallback = dismissCallback;
    }

    void Dismiss()
    {
        // Setup must have supplied a callback before this runs.
        DismissViewController();
        _dismissCallback();
    }

    private GameplayTutorialClient _tutorialClient;
    private Action _dismissCallback;
}
