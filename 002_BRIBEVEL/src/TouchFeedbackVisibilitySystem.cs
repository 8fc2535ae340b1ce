/*
 * Drives touch-feedback visibility from input each frame. When a touch begins, every enabled
 * feedback entity is shown and pending hide timers are cancelled. When a touch ends or a stroke
 * input arrives, visible feedback without a timer gets a hide timer. Feedback marked Expired is
 * hidden, and the four steps run in that order.
 */
using Entitas;

public class TouchFeedbackVisibilitySystem : IExecuteSystem
{
    readonly IGroup<GameEntity> _savedStrokeInputGroup;
    readonly IGroup<GameEntity> _timerVisibleGroup;
    readonly IGroup<GameEntity> _endedVisibleGroup;
    readonly IGroup<GameEntity> _enabledGroup;
    readonly IGroup<GameEntity> _expiredGroup;
    readonly IGroup<InputEntity> _touchBeganGroup;
    readonly IGroup<InputEntity> _touchEndedGroup;

    public TouchFeedbackVisibilitySystem(GameContext gameContext, InputContext inputContext)
    {
        _savedStrokeInputGroup = gameContext.GetGroup(GameMatcher.SavedStrokeInput);
        _enabledGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.TouchFeedback, GameMatcher.Enabled));
        _timerVisibleGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.TouchFeedback, GameMatcher.Visible, GameMatcher.Enabled, GameMatcher.Timer));
        // Excluding Timer and Expired stops a second end input in the same frame from adding
        // another timer. GetEntities is re-read for each input, and entities that just got a timer
        // have already left the group.
        _endedVisibleGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.TouchFeedback, GameMatcher.Visible).NoneOf(GameMatcher.Timer, GameMatcher.Expired));
        _expiredGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.TouchFeedback, GameMatcher.Expired));
        _touchBeganGroup = inputContext.GetGroup(InputMatcher.TouchBegan);
        _touchEndedGroup = inputContext.GetGroup(InputMatcher.AnyOf(InputMatcher.TouchEnded, InputMatcher.StrokeInput));
    }

    public void Execute()
    {
        ShowSwipeOnInputBegan();
        // Runs after showing, so a new touch during the hide delay keeps the feedback visible by
        // dropping its timer.
        CleanTimersOnInputBegan();
        AddHideTimerOnInputEnded();
        CleanupExpired();
    }

    void ShowSwipeOnInputBegan()
    {
        foreach (var inputEntity in _touchBeganGroup)
        {
            foreach(var swipeEntity in _enabledGroup.GetEntities())
            {
                swipeEntity.isVisible = true;
            }
        }
    }    
    
    void CleanTimersOnInputBegan()
    {
        foreach (var inputEntity in _touchBeganGroup)
        {
            foreach(var swipeEntity in _timerVisibleGroup.GetEntities())
            {
                swipeEntity.RemoveTimer();
            }
        }
    }

    void AddHideTimerOnInputEnded()
    {
        foreach (var input in _touchEndedGroup)
        {
            foreach(var swipeEntity in _endedVisibleGroup.GetEntities())
            {
                // The timer is 1.5 while any SavedStrokeInput entity exists, otherwise 0.2.
                var time = _savedStrokeInputGroup.count > 0 ? 1.5f : 0.2f;
                swipeEntity.AddTimer(time);
            }
            
        }
    }

    void CleanupExpired()
    {
        foreach (var swipeEntity in _expiredGroup.GetEntities())
        {
            // Only the Visible flag is cleared; Expired is not removed here.
            swipeEntity.isVisible = false;
        }
    }
}
