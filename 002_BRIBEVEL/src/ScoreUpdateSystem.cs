/*
 * Awards a point once it is confirmed, either by a clear shot or by an expired official review,
 * unless the point is flagged to skip scoring. The ScoreIncreaseSkip flags are cleared after
 * scoring, so a skip suppresses exactly one tick.
 */
using Entitas;

public class ScoreUpdateSystem : IExecuteSystem {
    private IGroup<GameStateEntity> _scoreUpdatableGroup;

    private IGroup<GameStateEntity> _scoreMomentFromOfficialReviewGroup;
    private IGroup<GameStateEntity> _scoreMomentFromClearShotGroup;

    private IGroup<GameStateEntity> _scoreSkipGroup;

    public ScoreUpdateSystem(GameContext gameContext, GameStateContext gameStateContext) {
        _scoreUpdatableGroup = gameStateContext.GetGroup(GameStateMatcher
            .AllOf(GameStateMatcher.GameState, GameStateMatcher.Point, GameStateMatcher.Score, GameStateMatcher.Rules)
            .NoneOf(GameStateMatcher.ScoreIncreaseSkip)
        );

        _scoreMomentFromOfficialReviewGroup = gameStateContext.GetGroup(GameStateMatcher
            .AllOf(GameStateMatcher.Point, GameStateMatcher.OfficialReview, GameStateMatcher.Expired)
            .NoneOf(GameStateMatcher.ScoreIncreaseSkip)
        );

        _scoreMomentFromClearShotGroup = gameStateContext.GetGroup(GameStateMatcher
            .AllOf(GameStateMatcher.Point, GameStateMatcher.Cleared)
            .NoneOf(GameStateMatcher.ScoreIncreaseSkip)
        );

        _scoreSkipGroup = gameStateContext.GetGroup(GameStateMatcher.ScoreIncreaseSkip);
    }

    public void Execute()
    {
        // The trigger is global: if either confirmation group is non-empty, every score-updatable
        // entity is updated, not only the confirmed ones.
        if (_scoreMomentFromClearShotGroup.count > 0 || _scoreMomentFromOfficialReviewGroup.count > 0)
        {
            foreach (GameStateEntity entity in _scoreUpdatableGroup)
            {
                PointComponent pointComponent = entity.point;
                ScoreComponent scoreComponent = entity.score;
                int pointsToWinGame = entity.rules.Rules.PointsToWinGame;

                // The scores are passed by ref, so the component's fields are changed in place.
                if (pointComponent.ScoringTeam == Team.A)
                    IncreasePlayerScore(ref scoreComponent.ScoreTeamA, ref scoreComponent.ScoreTeamB, pointsToWinGame);
                else
                    IncreasePlayerScore(ref scoreComponent.ScoreTeamB, ref scoreComponent.ScoreTeamA, pointsToWinGame);
            }
        }

        foreach (GameStateEntity e in _scoreSkipGroup.GetEntities())
            e.isScoreIncreaseSkip = false;
    }

    /// <summary>
    /// Past the winning threshold, a point for the player takes one away from a leading opponent
    /// instead. With 4 to win, A at 3 and B at 4, a point for A gives 3–3. With A at 2 and B at 1,
    /// it gives 3–1.
    /// </summary>
    private void IncreasePlayerScore(ref int player, ref int opponent, int pointsToWinGame) {
        if (opponent < pointsToWinGame)
            player += 1;
        else
            opponent -= 1;
    }
}
