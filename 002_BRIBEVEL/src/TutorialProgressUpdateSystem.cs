/*
 * On every execute, this pushes practice progress into each tutorial progress visual. The
 * target-hit practice score drives the first goal, which completes at 1000 or more. The
 * strong-stroke practice score drives the second goal, which completes at 4 or more. Every
 * game-state score entity is then read as a short match: a team A score of 1 completes the first
 * goal, 2 completes the second, and any other value resets the first goal's display to 0.
 */
using Entitas;

public class TutorialProgressUpdateSystem : IExecuteSystem
{
    IGroup<GameEntity> _practiceScorePointsGroup;
    IGroup<GameEntity> _practiceScoreStrokeGroup;
    IGroup<GameStateEntity> _practiceShortMatchGroup;

    IGroup<GameEntity> _visualGroup;

    public TutorialProgressUpdateSystem(GameContext context, GameStateContext gameStateContext)
    {
        _visualGroup = context.GetGroup(GameMatcher.AllOf(
            GameMatcher.GameplayTutorialProgressVisual
        ));

        _practiceScorePointsGroup = context.GetGroup(GameMatcher.AllOf(
            GameMatcher.PracticeScoreOnTargetHit,
            GameMatcher.PracticeScore
        ));

        _practiceScoreStrokeGroup = context.GetGroup(GameMatcher.AllOf(
            GameMatcher.PracticeScoreOnStrongStroke,
            GameMatcher.PracticeScore
        ));

        _practiceShortMatchGroup = gameStateContext.GetGroup(GameStateMatcher.AllOf(
            GameStateMatcher.Score
        ));
    }

    public void Execute()
    {
        foreach (var e in _visualGroup)
        {
            foreach (var practiceScoreEntity in _practiceScorePointsGroup)
            {
                // The display is updated with the raw score before the completion check. Once the
                // threshold is met, FirstGoalComplete is called again on every execute.
                e.gameplayTutorialProgressVisual.UpdateFirstGoal(practiceScoreEntity.practiceScore.Score);

                if (practiceScoreEntity.practiceScore.Score >= 1000)
                {
                    e.gameplayTutorialProgressVisual.FirstGoalComplete();
                }
            }

            foreach (var practiceScoreEntity in _practiceScoreStrokeGroup)
            {
                e.gameplayTutorialProgressVisual.UpdateSecondGoal(practiceScoreEntity.practiceScore.Score);

                // The threshold here is a count of 4, unlike the 1000-point threshold of the first
                // goal.
                if (practiceScoreEntity.practiceScore.Score >= 4)
                {
                    e.gameplayTutorialProgressVisual.SecondGoalComplete();
                }
            }
            
            foreach (var practiceShortMatchEntity in _practiceShortMatchGroup)
            {
                // This loop runs after the practice-score loops, so within one execute it can
                // complete or reset goals those loops have just updated.
                if (practiceShortMatchEntity.score.ScoreTeamA == 1)
                {
                    e.gameplayTutorialProgressVisual.FirstGoalComplete();
                }
                else if (practiceShortMatchEntity.score.ScoreTeamA == 2)
                {
                    e.gameplayTutorialProgressVisual.SecondGoalComplete();
                }
                else
                {
                    // Scores of 0, or of 3 and above, end up here.
                    e.gameplayTutorialProgressVisual.UpdateFirstGoal(0);
                }
            }
        }
    }
}
