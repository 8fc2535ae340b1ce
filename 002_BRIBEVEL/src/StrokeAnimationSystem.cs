/*
 * Drives a character's stroke animation from its stroking ticks. For each entity with a visual,
 * Stroking and Clock, it computes the stroke window from the start tick and the duration for its
 * stroke type. It triggers the swing once inside that window and resets the visual's stroke
 * parameters once the clock reaches the end.
 */
using Entitas;
using UnityEngine;

public class StrokeAnimationSystem : IExecuteSystem
{
    GameContext _gameContext;
    IGroup<GameEntity> _strokingGroup;

    public StrokeAnimationSystem (GameContext gameContext)
    {
        _gameContext = gameContext;
        _strokingGroup = gameContext.GetGroup (GameMatcher.AllOf (GameMatcher.CharacterVisual, GameMatcher.Stroking, GameMatcher.Clock));
    }

    public void Execute ()
    {
        foreach  (var entity in _strokingGroup.GetEntities ())
        {   
            var currentTick = entity.clock.Tick; 
            var startStrokeTick = entity.stroking.StartTick; 
            // The end tick is the start plus the type's tick duration at the unscaled fixed step;
            // a start of 100 with a 30-tick duration gives a window of ticks 100 to 129.
            var endStrokeTick = entity.stroking.StartTick +
                StrokeDurationCalculator.GetStrokeTickDuration(entity.stroking.StrokeType, _gameContext.timeScale.unscaledFixedDeltaTime);

            var swingFrame = startStrokeTick <= currentTick && currentTick < endStrokeTick;
            // Because TriggerSwing sets the swing flag true, GetSwing lets the swing fire only on
            // the first frame inside the window.
            if (swingFrame && !entity.characterVisual.Visual.GetSwing())
                TriggerSwing(entity, entity.stroking.StrokeType);

            // The reset repeats every frame from the end tick onward for as long as the entity
            // still has Stroking.
            if (endStrokeTick <= currentTick)
                entity.characterVisual.Visual.ResetStrokeParameters();
        }
    }

    /// <summary>
    /// Turns swing on and prepare off, sets the optimal, far and super-far flags from the stroke
    /// type, then fires every trigger whose type test passes; the tests are independent, so one
    /// stroke type can fire several triggers.
    /// </summary>
    void TriggerSwing (GameEntity playerEntity, StrokeType strokeType)
    {
        CharacterVisualComponent visual = playerEntity.characterVisual;

        visual.Visual.SetSwing (true);
        visual.Visual.SetPrepare (false);

        if (strokeType.IsCloseToBody ())
            visual.Visual.TriggerCloseToBody ();

        visual.Visual.SetOptimal (strokeType.IsOptimal ());
        visual.Visual.SetFar (strokeType.IsFar ());
        visual.Visual.SetSuperFar (strokeType.IsSuperFar ());

        if (strokeType.IsService ())
            visual.Visual.TriggerServe();

        if (strokeType.IsSmashForehand ())
            visual.Visual.TriggerSmashForehand();

        if (strokeType.IsSmashBackhand ())
            visual.Visual.TriggerSmashBackhand();

        if (strokeType.IsSmashStepBack())
            visual.Visual.TriggerSmashStepBack();

        if (strokeType.IsForehandGroundStroke ())
            visual.Visual.TriggerForehandGroundStroke ();

        if (strokeType.IsBackhandGroundStroke ())
            visual.Visual.TriggerBackhandGroundStroke ();

        if (strokeType.IsForehandVolley())
            visual.Visual.TriggerForehandVolley();

        if (strokeType.IsBackhandVolley())
            visual.Visual.TriggerBackhandVolley();

        if (strokeType.IsWeak ())
            visual.Visual.TriggerWeak ();

        if (strokeType.IsMedium ())
            visual.Visual.TriggerMedium ();

        if (strokeType.IsStrong ())
            visual.Visual.TriggerStrong ();
    }
}
