/*
 * Tracks each tutorial's current step by id, loaded from server JSON and advanced locally by the
 * tutorial client. A tutorial counts as done when its step equals the last step GetLastStep
 * returns for its id. GetCurrentTutorial walks the four tutorials in a fixed order and returns the
 * first one not yet at its end.
 */
using System.Collections.Generic;
using CustomExtensions;
using SimpleJson;
using UnityEngine;

public class PlayerTutorialCache : MetagameCache<IPlayerTutorialCacheReadonly>, IPlayerTutorialCacheReadonly
{
    public static string FirstTutorialId = "c50c73a6-6077-4d38-a89b-f6b2523f1517";
    
    Dictionary<string, int> _tutorials;
    bool _lostTutorialMatch = false;

    public bool LostTutorialMatch
    {
        get
        {
            return _lostTutorialMatch;
        }
        set
        {
            _lostTutorialMatch = value;
        }
    }

    public override void UpdateCache(JsonObject inventoryJson)
    {
        // The dictionary is rebuilt on every update: the four known tutorials are seeded, and any
        // id in the reply, known or not, overwrites or adds its step.
        _tutorials = new Dictionary<string, int>();

        //Using 0 as default
        _tutorials[TutorialUtils.GetTutorialId(Tutorials.GAMEPLAY_STARTUP_TUTORIAL)] = 0;
        _tutorials[TutorialUtils.GetTutorialId(Tutorials.METAGAME_UPGRADE_TUTORIAL)] = 0;
        _tutorials[TutorialUtils.GetTutorialId(Tutorials.GAMEPLAY_MATCH_TUTORIAL)] = 0;
        _tutorials[TutorialUtils.GetTutorialId(Tutorials.METAGAME_WRAPUP_TUTORIAL)] = 0;

        foreach (string id in inventoryJson.Keys)
        {
            JsonObject tutorial = inventoryJson.Get<JsonObject>(id);
            _tutorials[id] = tutorial.Get<int>("step");
        }
    }


    public bool NeedGameplayStartupTutorial()
    {
        return !IsTutorialDone(TutorialUtils.GetTutorialId(Tutorials.GAMEPLAY_STARTUP_TUTORIAL));
    }

    public void SetTutorialStep(string id, int step)
    {

        _tutorials[id] = step;
    }

    /// <summary>
    /// Throws for an id that was never seeded or sent, and before UpdateCache has run.
    /// </summary>
    public int GetTutorialStep(string id)
    {
        return _tutorials[id];
    }

    public int GetTutorialStep(Tutorials id)
    {
        return GetTutorialStep(TutorialUtils.GetTutorialId(id));
    }
    
    // Tutorial done is when the tutorial step is the same as the last step
    // if not available the tutorial is considered not done
    public bool IsTutorialDone(string id)
    {
        bool isDone = false;
        if (_tutorials.ContainsKey(id))
        {
            isDone = _tutorials[id] == GetLastStep(id);
        }

        return isDone;
    }

    /// <summary>
    /// True as soon as any stored tutorial is short of its last step. Ids outside GetLastStep's
    /// cases, FirstTutorialId among them, have last step 0, so any other step stored for them
    /// counts as unfinished.
    /// </summary>
    public bool ShouldPlayOnboard()
    {
        foreach(var key in _tutorials.Keys)
        {
            if(_tutorials[key] != GetLastStep(key))
            {
                return true;
            }
        }
        return false;
    }

    public bool IsTimeToPlayTimelessBot()
    {
        return false;
    }

    public bool NeedToChangeName()
    {
        return false;
    }

    public void MarkTutorialDone(string tutorialId)
    {
        _tutorials[tutorialId] = GetLastStep(tutorialId);
    }

    public void MarkChangedName()
    {
        // Writes step 2 directly, the same value FinishTutorialStep gives when step 1 is finished.
        _tutorials[PlayerTutorialCache.FirstTutorialId] = 2;
    }

    private int GetLastStep(string tutorialId)
    {
        int lastStep = 0;

        switch(tutorialId)
        {
            case "metagame_upgrade_tutorial":
                lastStep = 2;
                break;
            case "metagame_wrapup_tutorial":
                lastStep = 2;
                break;
            case "gameplay_startup_tutorial":
                lastStep = 3;
                break;
            case "gameplay_match_tutorial":
                lastStep = 1;
                break;
            default:
                lastStep = 0;
                break;
        }

        return lastStep;
    }

    /// <summary>
    /// The last steps checked here, 3, 2, 1 and 2, match GetLastStep's cases. Example: startup at 3
    /// and upgrade at 1 returns METAGAME_UPGRADE_TUTORIAL; all four at their ends returns FINISHED.
    /// </summary>
    public Tutorials GetCurrentTutorial()
    {        
        if(GetTutorialStep(Tutorials.GAMEPLAY_STARTUP_TUTORIAL) != 3)
        {
            return Tutorials.GAMEPLAY_STARTUP_TUTORIAL;
        }

        if(GetTutorialStep(Tutorials.METAGAME_UPGRADE_TUTORIAL) != 2)
        {
            return Tutorials.METAGAME_UPGRADE_TUTORIAL;
        }

        if(GetTutorialStep(Tutorials.GAMEPLAY_MATCH_TUTORIAL) != 1)
        {
            return Tutorials.GAMEPLAY_MATCH_TUTORIAL;
        }

        if(GetTutorialStep(Tutorials.METAGAME_WRAPUP_TUTORIAL) != 2)
        {
            return Tutorials.METAGAME_WRAPUP_TUTORIAL;
        }

        return Tutorials.FINISHED;
    }
}
