/*
 * Removes StartRally from every game state entity holding it and logs each removal. The loop walks
 * a snapshot because each removal shrinks the group.
 */
using Entitas;

public class StartRallyCleanupSystem : IExecuteSystem
{
    private IGroup<GameStateEntity> _startRallyGroup;

    public StartRallyCleanupSystem(GameStateContext gameStateContext)
    {
        _startRallyGroup = gameStateContext.GetGroup(GameStateMatcher.StartRally);
    }

    public void Execute()
    {
        foreach (var startRallyEntity in _startRallyGroup.GetEntities())
        {
            Logger.Log("Remove start rally!");

            startRallyEntity.RemoveStartRally();
        }
    }
}
