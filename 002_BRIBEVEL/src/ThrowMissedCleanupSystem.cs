/*
 * Clears ThrowMissed on every game state entity flagged with it and logs each one. The loop walks
 * a snapshot because clearing the flag empties the group.
 */
using Entitas;

public class ThrowMissedCleanupSystem : IExecuteSystem
{
    private IGroup<GameStateEntity> _throwMissedGroup;

    public ThrowMissedCleanupSystem(GameStateContext gameStateContext)
    {
        _throwMissedGroup = gameStateContext.GetGroup(GameStateMatcher.ThrowMissed);
    }

    public void Execute()
    {
        foreach (var throwMissedEntity in _throwMissedGroup.GetEntities())
        {
            Logger.Log("Remove throw missed!");

            throwMissedEntity.isThrowMissed = false;
        }
    }
}
