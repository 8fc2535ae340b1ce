/*
 * Does-nothing implementation of IGameplayTutorialClient: every tutorial and onboarding reports as
 * finished, every step reads as 0, and no request is ever sent.
 */
using System;
using SimpleJson;
using UnityEngine;


public class NullGameplayTutorialClient : IGameplayTutorialClient
{

    /// <summary>
    /// The mark methods still call success immediately, so callers waiting on them carry on.
    /// </summary>
    public void MarkTutorialDone(Action success)
    {
       if(success != null)
       {
         success();
       }
    }

    public void MarkChangedName(Action success)
    {
      if(success != null)
      {
        success();
      }
    }

    public bool FinishedOnboarding()
    {
        return true;
    }

    public bool FinishedTutorial(string id)
    {
        return true;
    }

    public bool FinishedTutorial(Tutorials id)
    {
        return true;
    }

    public int GetTutorialStep(string id)
    {
        return 0;
    }

    public int GetTutorialStep(Tutorials id)
    {
        return 0;
    }

    /// <summary>
    /// The step-finishing methods never invoke success or failure.
    /// </summary>
    public void FinishTutorialStep(string id, int step, Action success)
    {
    }

    public void FinishTutorialStepWithReward(string id, int step, Action<TutorialPrize> success, Action<string, JsonObject> failure = null, bool useGems = false)
    {
    }

    public void FinishTutorialStepWithReward(string id, int step, Action<JsonObject> success, Action<string, JsonObject> failure = null, bool useGems = false)
    {
    }

}
