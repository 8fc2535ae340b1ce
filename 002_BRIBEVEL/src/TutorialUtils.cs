/*
 * Maps each tutorial enum value to its lowercase string id; values not listed fall through to
 * "unknown".
 */
using BRIBEVEL;
using UnityEngine;
using UI;


internal static class TutorialUtils
{
    public static string GetTutorialId(Tutorials tutorial)
    {
        switch (tutorial)
        {
            case Tutorials.GAMEPLAY_STARTUP_TUTORIAL:
                return "gameplay_startup_tutorial";
            case Tutorials.METAGAME_UPGRADE_TUTORIAL:
                return "metagame_upgrade_tutorial";
            case Tutorials.GAMEPLAY_MATCH_TUTORIAL:
                return "gameplay_match_tutorial";
            case Tutorials.METAGAME_WRAPUP_TUTORIAL:
                return "metagame_wrapup_tutorial";
            default:
                return "unknown";
        }
    }
}
