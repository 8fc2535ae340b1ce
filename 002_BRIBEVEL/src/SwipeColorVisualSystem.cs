/*
 * Colors the swipe trail by normalized swipe speed. When a touch begins, every enabled swipe
 * visual is colored, and every frame each visible, owned swipe visual without a timer is colored
 * too. The speed comes from the screen region of the swipe's first point when a SwipeRegions
 * entity exists. It comes from the swipe buffer's speed when a SwipeTime entity exists.
 */
using Entitas;
using UnityEngine;

public class SwipeColorVisualSystem : IExecuteSystem
{
    GameplayConfig _gameplayConfig;

    IGroup<GameEntity> _swipeGroup;
    IGroup<GameEntity> _regionsPlayerGroup;
    IGroup<GameEntity> _timeSwipeGroup;
    IGroup<GameEntity> _visibleGroup;
    IGroup<GameEntity> _enabledGroup;
    IGroup<InputEntity> _inputBeganGroup;

    public SwipeColorVisualSystem (GameplayConfig config, GameContext gameContext, InputContext inputContext)
    {
        _gameplayConfig = config;
        _visibleGroup = gameContext.GetGroup (GameMatcher.AllOf (GameMatcher.SwipeVisual, GameMatcher.Owner, GameMatcher.Visible).NoneOf(GameMatcher.Timer));
        _enabledGroup = gameContext.GetGroup (GameMatcher.AllOf (GameMatcher.SwipeVisual, GameMatcher.Owner, GameMatcher.Enabled));
        _regionsPlayerGroup = gameContext.GetGroup (GameMatcher.SwipeRegions);
        _timeSwipeGroup = gameContext.GetGroup(GameMatcher.SwipeTime);
        _swipeGroup = gameContext.GetGroup (GameMatcher.Swipe);
        _inputBeganGroup = inputContext.GetGroup (InputMatcher.TouchBegan);
    }

    public void Execute ()
    {
        foreach (InputEntity input in _inputBeganGroup)
        {
            foreach (GameEntity swipeColorEntity in _enabledGroup)
            {
                SetSwipeColor(swipeColorEntity);
            }
        }

        foreach (GameEntity swipeColorEntity in _visibleGroup)
        {
            SetSwipeColor(swipeColorEntity);
        }
    }

    void SetSwipeColor(GameEntity swipeColorEntity)
    {
        foreach (GameEntity regionsEntity in _regionsPlayerGroup)
        {
            foreach (GameEntity swipeEntity in _swipeGroup) 
            {
                // The first point's y is divided by Screen.height to give a screen fraction; y 540
                // on a 1080-pixel-high screen gives 0.5, which the region parameters map to a
                // normalized speed.
                float speedNormalized = _gameplayConfig.SwipeRegionsParameters.GetSpeedNormalizedWithScreenRegion(swipeEntity.swipe.Buffer.GetFirstPoint().y / Screen.height);
                swipeColorEntity.swipeVisual.ColorTrail.SetSwipeColorRatio(speedNormalized);
            }    
        }

        // If both a regions entity and a time entity exist, the time-based ratio is set second, so
        // it is the one left on the trail.
        foreach (GameEntity timeSwipeEntity in _timeSwipeGroup)
        {
            foreach (GameEntity swipeEntity in _swipeGroup) 
            {
                float speedNormalized = _gameplayConfig.SwipeTimeParameters.GetSpeedNormalizedWithTimeSwiping(swipeEntity.swipe.Buffer.GetSpeed());
                swipeColorEntity.swipeVisual.ColorTrail.SetSwipeColorRatio(speedNormalized);
            }    
        }
    }
}
