/*
 * Drives the swipe trail visuals through four steps each frame in fixed order. On touch begin,
 * enabled visuals are shown, marked touched and snapped to the swipe. Visible, timer-free visuals
 * then follow the swipe. Touch end or a stroke input marks enabled visuals untouched, and finally
 * expired visuals are hidden.
 */
using Entitas;
using UnityEngine;

public class SwipeVisualSystem : IExecuteSystem
{
    IGroup<GameEntity> _swipeGroup;
    IGroup<GameEntity> _visibleGroup;
    IGroup<GameEntity> _enabledGroup;
    IGroup<GameEntity> _expiredGroup;
    IGroup<GameEntity> _swipeRegionsGroup;
    IGroup<InputEntity> _inputBeganGroup;
    IGroup<InputEntity> _inputEndedGroup;

    public SwipeVisualSystem (GameContext gameContext, InputContext inputContext)
    {
        _enabledGroup = gameContext.GetGroup (GameMatcher.AllOf (GameMatcher.SwipeVisual, GameMatcher.Owner, GameMatcher.Enabled));
        _visibleGroup = gameContext.GetGroup (GameMatcher.AllOf (GameMatcher.SwipeVisual, GameMatcher.Owner, GameMatcher.Visible).NoneOf(GameMatcher.Timer));
        _expiredGroup = gameContext.GetGroup (GameMatcher.AllOf (GameMatcher.SwipeVisual, GameMatcher.Owner, GameMatcher.Expired));
        _swipeGroup = gameContext.GetGroup (GameMatcher.Swipe);
        _swipeRegionsGroup = gameContext.GetGroup (GameMatcher.StrokeStrengthRegionView);
        _inputBeganGroup = inputContext.GetGroup (InputMatcher.TouchBegan);
        // Either TouchEnded or StrokeInput puts an entity in this group, so both lead to Untouch.
        _inputEndedGroup = inputContext.GetGroup (InputMatcher.AnyOf (InputMatcher.TouchEnded, InputMatcher.StrokeInput));
    }

    public void Execute ()
    {
        // Hiding runs last, so an expired visual that was positioned earlier in the frame still
        // ends hidden.
        ShowSwipeOnInputBegan();
        UpdateSwipe();
        MarkSwipeUntouch ();
        HideExpired();
    }

    void ShowSwipeOnInputBegan ()
    {
        foreach (InputEntity inputEntity in _inputBeganGroup)
        {
            foreach (GameEntity swipeVisualEntity in _enabledGroup)
            {
                swipeVisualEntity.swipeVisual.Trail.Show();
                swipeVisualEntity.swipeVisual.Trail.Touch();
                swipeVisualEntity.swipeVisual.ColorTrail.Touch();
                // Positioning here also covers a visual that is not yet marked Visible, which
                // UpdateSwipe skips.
                UpdateSwipePosition (swipeVisualEntity);
            } 
        }
    }

    void MarkSwipeUntouch ()
    {
        foreach (InputEntity inputEntity in _inputEndedGroup)
        {
            foreach (GameEntity swipeVisualEntity in _enabledGroup)
            {
                swipeVisualEntity.swipeVisual.Trail.Untouch ();
                swipeVisualEntity.swipeVisual.ColorTrail.Untouch ();
            }
        }
    }

    void UpdateSwipe ()
    {
        foreach (GameEntity swipeVisualEntity in _visibleGroup)
            UpdateSwipePosition (swipeVisualEntity);
    }

    void UpdateSwipePosition (GameEntity entity)
    {
        foreach (GameEntity swipeEntity in _swipeGroup)
        {
            SwipeComponent swipe = swipeEntity.swipe;
            // The trail spans the buffer's last and first points; with several swipe entities, the
            // last one iterated wins.
            entity.swipeVisual.Trail.SetSwipePosition (swipe.Buffer.GetLastPoint (), swipe.Buffer.GetFirstPoint ());
        }
    }

    void HideExpired ()
    {
        foreach (GameEntity entity in _expiredGroup)
            entity.swipeVisual.Trail.Hide();
    }
}
