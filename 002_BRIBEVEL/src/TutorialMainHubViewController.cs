/*
 * Drives a tutorial overlay on top of the main hub. The constructor places a
 * TutorialOverlayViewController view inside the hub view. After SetLoaded, every Show and
 * ShowInitial re-evaluates the current tutorial and step from GameplayTutorialClient. Depending on
 * the result, it either lets the focused tab's controller set up its own step or points the
 * overlay at a tab button. Other controllers, such as the tutorial items menu, call the public
 * highlight and hand helpers, which forward to the overlay.
 */
using UnityEngine;
using UI;
using BRIBEVEL.Modules;

public class TutorialMainHubViewController : MainHubViewController
{
    GameplayTutorialClient _gameplayTutorial;

    TutorialOverlayViewController _overlay;
    /// <summary>
    /// Stays false until SetLoaded; before that, Show and ShowInitial switch tabs without checking
    /// the tutorial step.
    /// </summary>
    bool _loaded;

    public TutorialMainHubViewController(SceneWireframe wireframe,
                  GameplayTutorialClient gameplayTutorial, IMetagamePlayerCacheReadonly playerCache, 
                  IMetagamePlayerLeagueCacheReadonly leagueCache, IMetagameOneTimeOfferCacheReadonly offerCache,
                  MetagameLeaguesClient leaguesClient,
                  MetagameBagsClient bagsClient, ViewControllerFactory viewControllerFactory,
                  TutorialOverlayViewController overlayVc, 
                  Rating rating, MainHubView viewPrefab,
                  MainHubPresentRequestPool mainHubPresentRequestPool,
                  App.IAppDelegate appDelegate, MetagameClientFactory clientFactory,
                  CoroutineWrapper coroutineWrapper) 
             : base(playerCache, leagueCache, offerCache, leaguesClient, bagsClient, viewControllerFactory, 
                    rating, viewPrefab, mainHubPresentRequestPool, appDelegate, clientFactory, coroutineWrapper, wireframe)
    {
        _gameplayTutorial = gameplayTutorial;
        _overlay = overlayVc;
        // The overlay view becomes a child of the hub view, so it lies over the hub's tabs.
        _overlay.View().AddAsSubview(_view);
    }

    public override void Present()
    {
        // base.Present is not called; this registers the cache observer itself and opens the
        // closet tab first.
        ScheduleEvaluateAccountConflicts();
        _playerCache.AddCacheObserverCallback(PlayerCacheChanged);
        ShowInitial((int)MetagameTabs.CLOSET);
    }

    public override void Dismiss()
    {
        // The overlay is destroyed before the base dismissal.
        _overlay.Destroy();
        base.Dismiss();
    }

    /// <summary>
    /// Empty override, so pausing does nothing in this hub.
    /// </summary>
    public override void OnApplicationPause(bool pause)
    {
       
    }

    public override void Show(int index)
    {
        base.Show(index);
      
        if(_loaded)
        {
             CheckTutorialStep();
        }
    }

    public override void ShowInitial(int index)
    {
        base.ShowInitial(index);

        if(_loaded)
        {
            CheckTutorialStep();
        }
    }

    public void DismissOverlay()
    {
        _overlay.View().gameObject.SetActive(false);
    }

    public void CheckTutorialStep()
    {     
        ((IMetagameTutorialViewController) ViewControllerAtIndex((int)MetagameTabs.CLOSET)).SetupTutorialStep();

        switch (_gameplayTutorial.GetCurrentTutorial())
        {

            case Tutorials.METAGAME_UPGRADE_TUTORIAL:
                // Steps other than OPEN_BAG and UPGRADE_HOPE, and tutorials not listed below,
                // leave the overlay unchanged.
                switch ((MetagameUpgradeTutorialSteps)_gameplayTutorial.GetTutorialStep(Tutorials.METAGAME_UPGRADE_TUTORIAL))
                {
                    case MetagameUpgradeTutorialSteps.OPEN_BAG:
                        HighlightTabIfNotInFocus((int)MetagameTabs.CLOSET);
                        break;
                    case MetagameUpgradeTutorialSteps.UPGRADE_HOPE:
                        HighlightTabIfNotInFocus((int)MetagameTabs.HOME);
                        break;
                }
                break;
            case Tutorials.GAMEPLAY_MATCH_TUTORIAL:
                HighlightTabIfNotInFocus((int)MetagameTabs.CLOSET);
                break;
            case Tutorials.METAGAME_WRAPUP_TUTORIAL:
                HighlightTabIfNotInFocus((int)MetagameTabs.CLOSET);
                break;
            // Once the tutorial is finished, the overlay is hidden by deactivating its game
            // object, not destroyed.
            case Tutorials.FINISHED:
                DismissOverlay();
                break;
        }
    }

    void HighlightTabIfNotInFocus(int tabIndex)
    {
        // A focused tab sets up its own step, which also requires the interface cast; an unfocused
        // tab gets its button highlighted instead.
        if(ViewControllerAtIndex(tabIndex).HasFocus)
        {
            ((IMetagameTutorialViewController)ViewControllerAtIndex(tabIndex)).SetupTutorialStep();
        }
        else
        {
            HighlightTab(tabIndex);
        }
    }

    void HighlightTab(int tabIndex)
    {

        // Passing false hides the dimming overlay. The hand is placed 50 units above the tab item,
        // with 180f as the argument the other highlight calls pass as 0f.
        _overlay.DisplayOverlay(false);

        Vector3 tabItemPosition = _view.GetItemViewAtIndex(tabIndex).transform.position;

        _overlay.HighlightPosition(
            tabItemPosition,
            tabItemPosition + new Vector3(0, 50),
            180f,
            new Vector2(1f, 1f)
           );
        
    }

    public void SetLoaded()
    {
        // Enables step checks on later tab changes and runs one check immediately.
        this._loaded = true;
        CheckTutorialStep();
    }

    /// <summary>
    /// Highlight and hand share one position, with no overlay; the next two methods show the
    /// overlay and take a separate hand position or a target transform with offsets.
    /// </summary>
    public void HighlightPosition(Vector3 pos)
    {
        _overlay.DisplayOverlay(false);
        _overlay.HighlightPosition(pos, pos, 0f, new Vector2(1f,1f));
    }

    public void HighlightPositionWithOverlay(Vector3 highlightPos, Vector3 handPos, Vector2 highlightScale)
    {
        _overlay.DisplayOverlay(true);
        _overlay.HighlightPosition(highlightPos, handPos, 0f, highlightScale);
    }

    public void HighlightTargetWithOverlay(Transform target, Vector3 highlightOffset, Vector3 handOffset, Vector2 highlightScale)
    {
        _overlay.DisplayOverlay(true);
        _overlay.HighlightTarget(target, highlightOffset, handOffset, 0f, highlightScale);
    }

    public Vector3 GetHandPosition()
    {
        return _overlay.GetHandPosition();
    }

    public void SetHandPosition(Vector3 pos)
    {
        _overlay.SetHandPosition(pos);
    }
}
