/*
 * Cleanup runs before the countdown, so Expired set by the countdown lasts until the cleanup's
 * next execution.
 */
using UnityEngine;

public class FixedTimerSystems : Feature
{
    public FixedTimerSystems(Contexts contexts) : base("Fixed Timer Systems")
    {
        Add(new FixedTimerCleanupSystem(contexts.game, contexts.gameState, contexts.timeout));
        Add(new FixedTimerSystem(contexts.game, contexts.gameState, contexts.timeout));
    }
}
