/*
 * Records swipe gestures from touch input entities. A touch-began creates a new swipe entity,
 * seeded with the start point. Its buffer type depends on which configuration entity exists:
 * SwipeRegions gives a SwipeBuffer and SwipeTime a SwipeTimeBuffer. Moved, hold and ended touches
 * then append their position and delta time to the buffer of every swipe entity.
 */
using System;
using Entitas;
using UnityEngine;

public class SwipeCaptureSystem : IExecuteSystem
{
    private GameContext _gameContext;

    private Entitas.IGroup<GameEntity> _swipeGroup;
    private Entitas.IGroup<GameEntity> _swipeRegionsGroup;
    private Entitas.IGroup<GameEntity> _swipeTimeGroup;

    private Entitas.IGroup<InputEntity> _inputBeganGroup;
    private Entitas.IGroup<InputEntity> _inputMovedGroup;
    private Entitas.IGroup<InputEntity> _inputHoldGroup;
    private Entitas.IGroup<InputEntity> _inputEndedGroup;

    public SwipeCaptureSystem(GameContext gameContext, InputContext inputContext)
    {
        _gameContext = gameContext;

        _swipeGroup = gameContext.GetGroup(GameMatcher.Swipe);

        _inputBeganGroup = inputContext.GetGroup(InputMatcher.TouchBegan);
        _inputMovedGroup = inputContext.GetGroup(InputMatcher.TouchMoved);
        _inputHoldGroup = inputContext.GetGroup(InputMatcher.TouchHold);
        _inputEndedGroup = inputContext.GetGroup(InputMatcher.TouchEnded);

        _swipeRegionsGroup = gameContext.GetGroup(GameMatcher.SwipeRegions);
        _swipeTimeGroup = gameContext.GetGroup(GameMatcher.SwipeTime);
    }

    public void Execute()
    {
        // Phases run in order within one Execute: began, then moved, hold and ended. A touch that
        // starts and ends in the same frame still records its start point before its end point.
        foreach(var input in _inputBeganGroup)
        {
            // Create new swipe entity
            var swipeEntity = _gameContext.CreateEntity();
            foreach(var regionEntity in _swipeRegionsGroup)
            {
                swipeEntity.AddSwipe(new SwipeBuffer());
            }

            foreach(var regionEntity in _swipeTimeGroup)
            {
                swipeEntity.AddSwipe(new SwipeTimeBuffer());
            }

            // The first point has a delta time of zero, since nothing precedes it.
            swipeEntity.swipe.Buffer.AddPoint(input.touchBegan.Position, 0);
        }

        // Every swipe entity receives each point, so if several swipes exist at once they all
        // record the same touch path.
        foreach(var input in _inputMovedGroup)
        {
            foreach(var swipeEntity in _swipeGroup)
            {
                TouchMovedComponent touchMoved = input.touchMoved;
                swipeEntity.swipe.Buffer.AddPoint(touchMoved.Position, touchMoved.DeltaTime);
            }
        }

        foreach(var input in _inputHoldGroup)
        {
            foreach(var swipeEntity in _swipeGroup)
            {
                TouchHoldComponent hold = input.touchHold;
                swipeEntity.swipe.Buffer.AddPoint(hold.Position, hold.DeltaTime);
            }
        }

        // The ended point is appended here. Swipe entities are destroyed by SwipeCleanupSystem
        // when a touch-ended or stroke input exists.
        foreach(var input in _inputEndedGroup)
        {
            foreach(var swipeEntity in _swipeGroup)
            {
                TouchEndedComponent touchEnded = input.touchEnded;
                swipeEntity.swipe.Buffer.AddPoint(touchEnded.Position, touchEnded.DeltaTime);
            }
        }
    }
}
