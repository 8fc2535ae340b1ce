/*
 * Decides when idle swipe-to-serve indicators start their countdown. Four checks run in turn on
 * each Execute. The first is a ball machine request whose timer reads 1 while the score is still
 * zero. The second is a landed-ball event after a slow swipe in a strong-stroke practice. The last
 * two are a run of failed strokes, and a run of target misses in a target-hit practice. Each check
 * starts a FixedTimer of about 0.6 s on the idle indicators.
 */
using Entitas;
using UnityEngine;

public class PracticeSwipeHelperTriggerSystem : IExecuteSystem
{
    private readonly int _beginDelayTicks;
    private readonly int _swipeToServeAnimationTicks;
    private IGroup<TimeoutEntity> _ballMachineRequestGroup;
    private IGroup<GameEntity> _ballHitGroundEvent;
    private IGroup<GameEntity> _swipeInputSpeedGroup;
    private IGroup<GameEntity> _practiceScoreGroup;
    private IGroup<GameEntity> _practiceOnTargetHitGroup;
    private IGroup<GameEntity> _practiceOnStrongStrokeGroup;
    private IGroup<GameEntity> _idleViewGroup;
    private IGroup<GameEntity> _noStrokeStreakGroup;
    private IGroup<GameEntity> _targetMissStreakGroup;
    private const int _noStrokeStreak = 2;
    private const int _targetMissStreak = 3;
    public PracticeSwipeHelperTriggerSystem(GameContext gameContext, TimeoutContext timeoutContext)
    {
        // Example: with a 0.02 s step the delay is round(0.6 / 0.02) = 30 ticks.
        _beginDelayTicks = Mathf.RoundToInt(0.6f / gameContext.timeScale.unscaledFixedDeltaTime);
        _swipeToServeAnimationTicks =
            Mathf.RoundToInt(0.833f / gameContext.timeScale.unscaledFixedDeltaTime);

        _ballMachineRequestGroup = timeoutContext.GetGroup(
            TimeoutMatcher.AllOf(
                TimeoutMatcher.BallMachineRequest,
                TimeoutMatcher.FixedTimer));

        _swipeInputSpeedGroup = gameContext.GetGroup(GameMatcher.Aim);

        _ballHitGroundEvent = gameContext.GetGroup(
            GameMatcher.AnyOf(
                GameMatcher.TargetHitEvent,
                GameMatcher.TargetMissEvent));

        _practiceScoreGroup = gameContext.GetGroup(
            GameMatcher.AllOf(
                GameMatcher.PracticeScore).NoneOf(
                GameMatcher.PracticeEnded
                ));

        _practiceOnTargetHitGroup = gameContext.GetGroup(
            GameMatcher.AllOf(
                GameMatcher.PracticeScoreOnTargetHit)
                            .NoneOf(
                GameMatcher.PracticeEnded
                ));

        _practiceOnStrongStrokeGroup = gameContext.GetGroup(
            GameMatcher.AllOf(
                GameMatcher.PracticeScoreOnStrongStroke)
                            .NoneOf(
                GameMatcher.PracticeEnded
                ));

        // Idle means having neither Expired nor FixedTimer. Adding the timer removes an indicator
        // from this group, so later checks in the same Execute find nothing to add twice. The
        // snapshot arrays keep the loops valid while that happens.
        _idleViewGroup = gameContext.GetGroup(
            GameMatcher.AllOf(
                GameMatcher.SwipeToServeVisual)
            .NoneOf(
                GameMatcher.Expired,
                GameMatcher.FixedTimer));

        _noStrokeStreakGroup = gameContext.GetGroup(GameMatcher.PracticeNoStrokeStreak);
        _targetMissStreakGroup = gameContext.GetGroup(GameMatcher.PracticeTargetMissStreak);
    }

    public void Execute()
    {
        TriggerOnNoScoreGroup();
        TriggerOnNotStrongSwipe();
        TriggerSwipeHelperOnNoStrokeStreak();
        TriggerSwipeHelperOnTargetMissStreak();
    }

    private void TriggerOnNoScoreGroup()
    {
        foreach (var gameScore in _practiceScoreGroup)
        {
            if (gameScore.practiceScore.Score == 0)
            {
                foreach (var request in _ballMachineRequestGroup)
                {
                    // Only a request whose timer reads exactly 1 fires this check, so each request
                    // triggers it on a single tick.
                    if (request.fixedTimer.Ticks == 1)
                    {
                        foreach (var swipeToServeEntity in _idleViewGroup.GetEntities())
                        {
                            swipeToServeEntity.AddFixedTimer(_beginDelayTicks);
                        }
                    }
                }
            }
        }
    }

    private void TriggerOnNotStrongSwipe()
    {
        foreach (var strongIn in _ballHitGroundEvent)
        {
            foreach (var gamePlay in _practiceOnStrongStrokeGroup)
            {
                foreach (var input in _swipeInputSpeedGroup)
                {
                    // A swipe speed below the multiplier-3 band counts as not strong.
                    if (PracticeUtil.GetPointsMultiplier(input.aim.NormalizedSpeed) < 3)
                    {
                        foreach (var swipeToServeEntity in _idleViewGroup.GetEntities())
                        {
                            swipeToServeEntity.AddFixedTimer(_beginDelayTicks);
                        }
                    }
                }
            }
        }
    }

    private void TriggerSwipeHelperOnNoStrokeStreak()
    {
        foreach (var strokeFailedEntity in _noStrokeStreakGroup)
        {
            if (strokeFailedEntity.practiceNoStrokeStreak.Streak >= _noStrokeStreak)
            {
                // Resetting to 1 instead of 0 lets the next failed stroke reach the threshold
                // again. Example: the streak goes 0, 1, 2, triggers and drops to 1; one more
                // failure makes 2 and triggers again. The reset happens even when no indicator is
                // idle.
                strokeFailedEntity.practiceNoStrokeStreak.Streak = 1;

                foreach (var swipeToServeEntity in _idleViewGroup.GetEntities())
                {
                    swipeToServeEntity.AddFixedTimer(_beginDelayTicks);
                }
            }
        }
    }

    private void TriggerSwipeHelperOnTargetMissStreak()
    {
        foreach (var targetMissStreakEntity in _targetMissStreakGroup)
        {
            foreach (var gamePlay in _practiceOnTargetHitGroup)
            {
                if (targetMissStreakEntity.practiceTargetMissStreak.Streak >= _targetMissStreak)
                {
                    // Likewise, resetting to 2 puts the next miss back at the threshold of 3.
                    targetMissStreakEntity.practiceTargetMissStreak.Streak = 2;

                    foreach (var swipeToServeEntity in _idleViewGroup.GetEntities())
                    {
                        // Setting the no-stroke streaks to 1 means one more failed stroke also
                        // triggers that check. This happens only when an idle indicator exists,
                        // and it repeats for each one.
                        ForceNoStrokeImminence();
                        swipeToServeEntity.AddFixedTimer(_beginDelayTicks);
                    }
                }
            }
        }
    }

    private void ForceNoStrokeImminence()
    {
        foreach (var entity in _noStrokeStreakGroup)
        {
            entity.practiceNoStrokeStreak.Streak = 1;
        }
    }
}
