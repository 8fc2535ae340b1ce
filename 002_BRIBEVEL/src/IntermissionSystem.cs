/*
 * Starts an intermission after a fault, let or point has been settled, either by an official
 * review that has expired or by a clear shot. The flags that led there are cleared first, then the
 * intermission flag and a fixed timer are added. Because both groups exclude Intermission, and the
 * cleared flags also drop the entity out, each settled moment triggers only once.
 */
using Entitas;

public class IntermissionSystem : IExecuteSystem {
    private GameplayConfig _gameplayConfig;

    private IGroup<GameStateEntity> _intermissionMomentFromOfficialReviewGroup;
    private IGroup<GameStateEntity> _intermissionMomentFromClearShotGroup;

    public IntermissionSystem(GameplayConfig gameplayConfig, GameStateContext gameStateContext) {
        _gameplayConfig = gameplayConfig;

        _intermissionMomentFromOfficialReviewGroup = gameStateContext.GetGroup(GameStateMatcher
            .AllOf(GameStateMatcher.OfficialReview, GameStateMatcher.Expired)
            .AnyOf(GameStateMatcher.Fault, GameStateMatcher.Let, GameStateMatcher.Point)
            .NoneOf(GameStateMatcher.Intermission, GameStateMatcher.Cleared));
        
        _intermissionMomentFromClearShotGroup = gameStateContext.GetGroup(GameStateMatcher
            .AllOf(GameStateMatcher.Cleared)
            .AnyOf(GameStateMatcher.Fault, GameStateMatcher.Let, GameStateMatcher.Point)
            .NoneOf(GameStateMatcher.Intermission, GameStateMatcher.OfficialReview));
    }

    public void Execute()
    {
        // Only the last entity matched gets the intermission, and the clear-shot group is checked
        // last, so it takes precedence.
        GameStateEntity gameStateEntity = null;

        // GetEntities returns an array, which matters because clearing these flags removes the
        // entity from the group being iterated.
        foreach (GameStateEntity e in _intermissionMomentFromOfficialReviewGroup.GetEntities())
        {
            gameStateEntity = e;
            gameStateEntity.isOfficialReview = false;
            gameStateEntity.isExpired = false;
        }

        foreach (GameStateEntity e in _intermissionMomentFromClearShotGroup.GetEntities())
        {
            gameStateEntity = e;
            gameStateEntity.isCleared = false;
        }

        if (gameStateEntity != null)
            AddIntermission(gameStateEntity);
    }

    private void AddIntermission(GameStateEntity gameStateEntity) {
        int intermissionTicks = _gameplayConfig.IntermissionParameters.IntermissionTicks;
        gameStateEntity.isIntermission = true;
        // This uses Add, not Replace, so the entity must not hold a FixedTimer at this point.
        gameStateEntity.AddFixedTimer(intermissionTicks);
    }
}
