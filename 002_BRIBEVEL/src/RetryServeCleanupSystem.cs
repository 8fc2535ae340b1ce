/*
 * Removes RetryServe from every game state entity holding it and logs each removal. The loop walks
 * a snapshot because each removal shrinks the group.
 */
using Entitas;

public class RetryServeCleanupSystem : IExecuteSystem
{
    private IGroup<GameStateEntity> _retryServeGroup;

    public RetryServeCleanupSystem(GameStateContext gameStateContext)
    {
        _retryServeGroup = gameStateContext.GetGroup(GameStateMatcher.RetryServe);
    }

    public void Execute()
    {
        foreach (var retryServeEntity in _retryServeGroup.GetEntities())
        {
            Logger.Log("Remove retry serve!");

            retryServeEntity.RemoveRetryServe();
        }
    }
}
