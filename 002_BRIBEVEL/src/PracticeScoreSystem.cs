/*
 * Adds points to running practice scores for each target hit event this tick. Sessions scoring on
 * target hits gain the hit's total points. Sessions scoring on strong strokes gain 1 point for
 * each practice stroke whose speed multiplier is 3, once per hit event. Ended practices are left
 * out by their groups.
 */
using Entitas;

public class PracticeScoreSystem : IExecuteSystem
{
    private IGroup<GameEntity> _scoreOnStrongStrokeGroup;
    private IGroup<GameEntity> _scoreOnTargetHitGroup;
    private IGroup<GameEntity> _targetHitEventGroup;
    private IGroup<GameEntity> _swipeInputSpeedGroup;

    public PracticeScoreSystem(GameContext gameContext)
    {
        _scoreOnStrongStrokeGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.PracticeScore, GameMatcher.PracticeScoreOnStrongStroke).NoneOf(GameMatcher.PracticeEnded));
        _scoreOnTargetHitGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.PracticeScore, GameMatcher.PracticeScoreOnTargetHit).NoneOf(GameMatcher.PracticeEnded));
        _targetHitEventGroup = gameContext.GetGroup(GameMatcher.TargetHitEvent);
        _swipeInputSpeedGroup = gameContext.GetGroup(GameMatcher.PracticeStroke);
    }

    public void Execute()
    {
        foreach (var targetHitEntity in _targetHitEventGroup)
        {
            foreach (var scoreEntity in _scoreOnTargetHitGroup)
            {
                scoreEntity.practiceScore.Score += targetHitEntity.targetHitEvent.GetTotalPoints();
            }

            foreach (var scoreEntity in _scoreOnStrongStrokeGroup)
            {
                foreach (var swipeEntity in _swipeInputSpeedGroup)
                {
                    // Only the top multiplier counts; e.g. two hit events in one tick with a
                    // multiplier-3 stroke add 2 points.
                    if (PracticeUtil.GetPointsMultiplier(swipeEntity.practiceStroke.NormalizedSpeed) == 3)
                    {
                        scoreEntity.practiceScore.Score += 1;
                    }
                }
            }
        }
    }
}
