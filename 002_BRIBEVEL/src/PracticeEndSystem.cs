/*
 * Ends practice sessions once their goal is reached, checking three groups of unfinished practices
 * on each Execute. Score-target practices that score on target hits or on strong strokes finish
 * through the onboarding view controller once the score reaches the target. Timed practices end on
 * the tick their clock equals the timer duration. Every ended entity is destroyed; a timed
 * practice also shows its end screen, may store a new highscore and emits a practice-end event.
 */
using Entitas;
using UnityEngine;

public class PracticeEndSystem : IExecuteSystem
{
    private IGroup<GameEntity> _practiceForPointsGroup;
    private IGroup<GameEntity> _practiceOnStrongStrokeGroup;
    private IGroup<GameEntity> _practiceTimeTrialGroup;
    private IGroup<GameEntity> _gameplayOnboardViewControllerGroup;
    private GameContext _gameContext;

    public PracticeEndSystem(GameContext gameContext)
    {
        _gameContext = gameContext;

        _practiceForPointsGroup = gameContext.GetGroup(GameMatcher.AllOf(
            GameMatcher.PracticeScore,
            GameMatcher.PracticeScoreOnTargetHit,
            GameMatcher.PracticeScoreTarget).NoneOf(
            GameMatcher.PracticeEnded
            ));

        _practiceOnStrongStrokeGroup = gameContext.GetGroup(GameMatcher.AllOf(
            GameMatcher.PracticeScore,
            GameMatcher.PracticeScoreOnStrongStroke,
            GameMatcher.PracticeScoreTarget).NoneOf(
            GameMatcher.PracticeEnded
            ));

        _practiceTimeTrialGroup = gameContext.GetGroup(GameMatcher.AllOf(
            GameMatcher.Clock,
            GameMatcher.TimerDuration,
            GameMatcher.PracticeEndView,
            GameMatcher.PracticeTimeTrialView,
            GameMatcher.PracticeScore).NoneOf(
            GameMatcher.PracticeEnded
            ));

        _gameplayOnboardViewControllerGroup = gameContext.GetGroup(GameMatcher.GameplayOnboardViewController);
    }

    public void Execute()
    {
        // GetEntities gives an array snapshot, so destroying entities inside these loops does not
        // disturb the iteration.
        foreach (var entity in _practiceForPointsGroup.GetEntities())
        {
            // Greater-or-equal also ends a practice whose score jumped past the target in one
            // step.
            if (entity.practiceScore.Score >= entity.practiceScoreTarget.Target)
            {
                EndGameplayOnboardForPoints(entity);
            }
        }

        foreach (var entity in _practiceOnStrongStrokeGroup.GetEntities())
        {
            if (entity.practiceScore.Score >= entity.practiceScoreTarget.Target)
            {
                EndGameplayOnboardForStrongStroke(entity);
            }
        }

        foreach (var entity in _practiceTimeTrialGroup.GetEntities())
        {
            // Only the exact tick ends the trial; a clock already past the duration no longer
            // matches.
            if (entity.clock.Tick == entity.timerDuration.Ticks)
            {
                EndPracticeTimeTrial(entity);
            }
        }
    }

    void EndGameplayOnboardForPoints(GameEntity endedEntity)
    {
        endedEntity.gameplayOnboardViewController.Interface.FinishPracticeForPoints();
        // Destroying the entity removes it from every group, so the finish call is made once.
        endedEntity.Destroy();
    }

    void EndGameplayOnboardForStrongStroke(GameEntity endedEntity)
    {
        endedEntity.gameplayOnboardViewController.Interface.FinishPracticeForStrongStroke();
        endedEntity.Destroy();
    }

    void EndPracticeTimeTrial(GameEntity endedEntity)
    {
        var practiceEndViewComponent = endedEntity.practiceEndView;
        var practiceTimeTrialViewComponent = endedEntity.practiceTimeTrialView;
        var practiceScoreComponent = endedEntity.practiceScore;

        practiceEndViewComponent.View.SetupScore(practiceScoreComponent.Score);
        practiceEndViewComponent.View.Show();
        practiceTimeTrialViewComponent.View.Dismiss();
        endedEntity.Destroy();

        PlayerHighscore playerHighscore = new PlayerHighscore();
        if (playerHighscore.HasNewHighscore(practiceScoreComponent.Score))
        {
            playerHighscore.SetHighscore(practiceScoreComponent.Score);
        }

        // The event carries the score and the counts of balls in and out. It is marked valid, the
        // flag PracticeExitSystem requires alongside an exit event.
        var practiceEndEventEntity = _gameContext.CreateEntity();

        practiceEndEventEntity.AddPracticeEndEvent(60, practiceScoreComponent.Score, practiceScoreComponent.BallsIn,
            practiceScoreComponent.BallsOut);
        practiceEndEventEntity.isPracticeValidEvent = true;
    }
}
