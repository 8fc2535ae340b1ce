/*
 * Destroys every swipe entity whenever at least one touch-ended or stroke input entity exists.
 * Each loop iterates a GetEntities snapshot because destroying removes entities from the swipe
 * group. Once the first loop has run, the second finds the group empty.
 */
using Entitas;

public class SwipeCleanupSystem : IExecuteSystem
{
    private Entitas.IGroup<InputEntity> _inputEndedGroup;
    private Entitas.IGroup<InputEntity> _strokeInputGroup;

    private Entitas.IGroup<GameEntity> _swipeGroup;

    public SwipeCleanupSystem(GameContext gameContext, InputContext inputContext)
    {
        _inputEndedGroup = inputContext.GetGroup(InputMatcher.TouchEnded);
        _strokeInputGroup = inputContext.GetGroup(InputMatcher.StrokeInput);

        _swipeGroup = gameContext.GetGroup(GameMatcher.Swipe);
    }

    public void Execute()
    {
        foreach(var touch in _inputEndedGroup)
        {
            foreach (var e in _swipeGroup.GetEntities())
            {
                e.Destroy();
            }
        }

        foreach(var stroke in _strokeInputGroup)
        {
            foreach (var e in _swipeGroup.GetEntities())
            {
                e.Destroy();
            }
        }
    }
}
