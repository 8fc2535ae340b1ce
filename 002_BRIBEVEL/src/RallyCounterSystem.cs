/*
 * Counts rallies by incrementing every rally counter once for each entity flagged StartRally or
 * RetryServe. A retried serve therefore counts as a new rally.
 */
using Entitas;
using UnityEngine;

public class RallyCounterSystem : IExecuteSystem {
    private IGroup<GameStateEntity> _startRallyGroup;
    private IGroup<GameStateEntity> _rallyCounterGroup;

    public RallyCounterSystem(GameStateContext gameStateContext)
    {
        _startRallyGroup = gameStateContext.GetGroup(GameStateMatcher.AnyOf(GameStateMatcher.StartRally, GameStateMatcher.RetryServe));
        _rallyCounterGroup = gameStateContext.GetGroup(GameStateMatcher.AllOf(GameStateMatcher.RallyCounter));
    }

    public void Execute()
    {
        foreach (GameStateEntity startRallyGameStateEntity in _startRallyGroup.GetEntities())
        {
            foreach (GameStateEntity rallyCounterEntity in _rallyCounterGroup.GetEntities())
            {
                // The field is changed in place rather than through Replace, so Entitas raises no
                // replace event for reactive systems.
                rallyCounterEntity.rallyCounter.Rally++;
                Logger.Log("Rally counter increased to " + rallyCounterEntity.rallyCounter.Rally);
            }
        }
    }
}
