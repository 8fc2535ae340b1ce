/*
 * Each frame that any late-stroke input entity exists, plays the late-input animation on the trail
 * of every visible, owned swipe visual.
 */
using Entitas;
using UnityEngine;

public class LateSwipeVisualSystem : IExecuteSystem
{
    IGroup<GameEntity> _visibleGroup;
    IGroup<InputEntity> _lateStrokeGroup;
    public LateSwipeVisualSystem (GameContext gameContext, InputContext inputContext)
    {
        _visibleGroup = gameContext.GetGroup (GameMatcher.AllOf (GameMatcher.SwipeVisual, GameMatcher.Owner, GameMatcher.Visible));
        _lateStrokeGroup = inputContext.GetGroup (InputMatcher.LateStrokeInput);
    }

    public void Execute ()
    {
        foreach (InputEntity inputEntity in _lateStrokeGroup)
        {
            // The animation runs once per late-stroke input entity, so two such inputs in one
            // frame animate each trail twice.
            foreach (GameEntity swipeVisualEntity in _visibleGroup)
            {
                swipeVisualEntity.swipeVisual.Trail.AnimateLateInput ();              
            }
        }
    }
}
