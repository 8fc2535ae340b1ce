/*
 * Plays target-hit feedback for each target hit event while a clockable practice is running.
 * Sessions scoring on target hits play the full animation with points and multiplier on visuals
 * without PracticeNoPointsPerInputMultiplier, and a points-only animation on visuals with it.
 * Sessions scoring on strong strokes play only stroke-speed text, taken from the current practice
 * stroke's multiplier, on visuals with that tag.
 */
using Entitas;
using UnityEngine;

public class TargetHitEventAnimationSystem : IExecuteSystem
{
    private IGroup<GameEntity> _targetHitEventGroup;
    private IGroup<GameEntity> _hitVisualGroupWithMultiplier;
    private IGroup<GameEntity> _hitVisualGroupNoMultiplier;
    private IGroup<GameEntity> _scoreOnTargetHit;
    private IGroup<GameEntity> _scoreOnStrongStroke;
    private IGroup<GameEntity> _practiceStrokeGroup;

    public TargetHitEventAnimationSystem(GameContext gameContext)
    {
        _targetHitEventGroup = gameContext.GetGroup(GameMatcher.TargetHitEvent);

        // The two visual groups split on PracticeNoPointsPerInputMultiplier, so each target-hit
        // visual matches exactly one of them.
        _hitVisualGroupWithMultiplier = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.TargetHitVisual).NoneOf(GameMatcher.PracticeNoPointsPerInputMultiplier));
        _hitVisualGroupNoMultiplier = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.TargetHitVisual,GameMatcher.PracticeNoPointsPerInputMultiplier));

        _scoreOnTargetHit = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Clockable, GameMatcher.PracticeScore, GameMatcher.PracticeScoreOnTargetHit).NoneOf(GameMatcher.PracticeEnded));
        _scoreOnStrongStroke = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Clockable, GameMatcher.PracticeScore, GameMatcher.PracticeScoreOnStrongStroke).NoneOf(GameMatcher.PracticeEnded));

        _practiceStrokeGroup = gameContext.GetGroup(GameMatcher.PracticeStroke);
    }  

    public void Execute()
    {
        foreach (var targetHitEntity in _targetHitEventGroup)
        {
            // Animations play once per matching score entity, so two running sessions scoring on
            // hits would play each visual's animation twice for one event.
            foreach (var scoreEntity in _scoreOnTargetHit)
            {
                foreach (var hitVisual in _hitVisualGroupWithMultiplier)
                {
                    var visual = hitVisual.targetHitVisual.Visual;
                    var hitEvent = targetHitEntity.targetHitEvent;
                    // The speed message and its color come from the hit event's own multiplier.
                    visual.PlayHitAnimation(hitEvent.HitPosition, hitEvent.BasePoints, hitEvent.Multiplier, PracticeUtil.GetStrokeSpeedMessage(hitEvent.Multiplier), PracticeUtil.GetMessageColor(hitEvent.Multiplier));
                }

                foreach (var hitVisual in _hitVisualGroupNoMultiplier)
                {
                    var visual = hitVisual.targetHitVisual.Visual;
                    var hitEvent = targetHitEntity.targetHitEvent;
                    // Shows only BasePoints as text, with no multiplier or speed message.
                    visual.PlayHitAnimationScoreOnly(hitEvent.HitPosition, hitEvent.BasePoints.ToString());
                }
            }

            foreach (var scoreEntity in _scoreOnStrongStroke)
            {
                foreach (var hitVisual in _hitVisualGroupNoMultiplier)
                {
                    foreach (var practiceStrokeEntity in _practiceStrokeGroup)
                    {
                        // Here the multiplier comes from the practice stroke's speed, not the hit
                        // event, and with no practice stroke entity nothing plays.
                        var multiplier = PracticeUtil.GetPointsMultiplier(practiceStrokeEntity.practiceStroke.NormalizedSpeed);
                        var visual = hitVisual.targetHitVisual.Visual;
                        var hitEvent = targetHitEntity.targetHitEvent;
                        visual.PlayStrokeSpeedTextOnly(hitEvent.HitPosition, PracticeUtil.GetStrokeSpeedMessage(multiplier), PracticeUtil.GetMessageColor(multiplier));
                    }
                }
            }
        }
    }
}
