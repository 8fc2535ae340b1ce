/*
 * Stops a running serve timer by removing the Serve and FixedTimer components. This happens to
 * every serve game-state entity once an approved pre-stroke input exists, and to any serve entity
 * that is also marked Fault or Point.
 */
using Entitas;
using UnityEngine;

public class ServeTimeoutCancelSystem : IExecuteSystem
{
    readonly IGroup<InputEntity> _strokeInputGroup;
    readonly IGroup<GameStateEntity> _faultPointGroup;
    readonly IGroup<GameStateEntity> _serveGroup;

    public ServeTimeoutCancelSystem(InputContext inputContext, GameStateContext gameStateContext)
    {
        _strokeInputGroup = inputContext.GetGroup(InputMatcher.AllOf(InputMatcher.PreStrokeInput, InputMatcher.Approved));
        _faultPointGroup = gameStateContext.GetGroup(GameStateMatcher.AllOf(GameStateMatcher.Serve).AnyOf(GameStateMatcher.Fault, GameStateMatcher.Point));
        _serveGroup = gameStateContext.GetGroup(GameStateMatcher.AllOf(GameStateMatcher.Serve));
    }

    public void Execute()
    {
        foreach(InputEntity inputEntity in _strokeInputGroup)
        {
            // The removal runs once per input, but GetEntities re-snapshots each time, so a second
            // input in the same frame finds the serve group already empty.
            foreach (GameStateEntity gameStateEntity in _serveGroup.GetEntities())
            {
                gameStateEntity.RemoveServe();
                gameStateEntity.RemoveFixedTimer();
            }
        }

        // This loop runs after the input loop, so an entity already cleared there no longer has
        // Serve and is not in this group.
        foreach (GameStateEntity gameStateEntity in _faultPointGroup.GetEntities())
        {
            gameStateEntity.RemoveServe();
            gameStateEntity.RemoveFixedTimer();
        }
    }
}
