/*
 * Once the intermission after a fault or let expires, asks each server to retry the serve with its
 * updated try count and let flag, then clears Let, Fault and Intermission.
 */
using Entitas;

public class EndServeSystem : IExecuteSystem
{
    private IGroup<GameStateEntity> _retryServeTriggerGroup;
    private IGroup<GameEntity> _serverGroup;

    public EndServeSystem(GameContext gameContext, GameStateContext gameStateContext)
    {
        _retryServeTriggerGroup = gameStateContext.GetGroup(GameStateMatcher
            .AllOf(GameStateMatcher.Intermission, GameStateMatcher.Expired)
            .AnyOf(GameStateMatcher.Fault, GameStateMatcher.Let));

        _serverGroup = gameContext.GetGroup(GameMatcher.Server);
    }

    public void Execute()
    {
        foreach (var gameStateEntity in _retryServeTriggerGroup.GetEntities())
        {
            // Must run before the flags are cleared, because it reads isFault and isLet.
            AddRetryServe(gameStateEntity);
            CleanGameStateEntity(gameStateEntity);
        }
    }

    void AddRetryServe(GameStateEntity gameStateEntity)
    {
        foreach (var serverGameEntity in _serverGroup)
        {
            // A fault adds a try unless the server retries indefinitely, and a let adds none: from
            // 0 tries, a fault gives RetryServe(1, false) and a let gives RetryServe(0, true).
            var incrementTimesTried = (serverGameEntity.isRetryServeIndefinetely ? 0 : gameStateEntity.isFault ? 1 : 0);

            gameStateEntity.AddRetryServe(serverGameEntity.server.TimesTried + incrementTimesTried, gameStateEntity.isLet);
        }
    }

    void CleanGameStateEntity(GameStateEntity gameStateEntity)
    {
        gameStateEntity.isLet = false;
        gameStateEntity.isFault = false;
        gameStateEntity.isIntermission = false;
    }
}
