/*
 * Points every fake-visual input marker at the position of each fake move input and shows it. With
 * several fake inputs in one frame, the last one enumerated sets the final target. With none, the
 * markers are left untouched.
 */
using Entitas;

public class PlayerVisualFakePositionInputSystem : IExecuteSystem
{
    private readonly GameContext _gameContext;
    private readonly IGroup<InputEntity> _fakeGroup;
    private readonly IGroup<GameEntity> _fakeVisualGroup;

    public PlayerVisualFakePositionInputSystem(GameContext gameContext, InputContext inputContext)
    {
        _gameContext = gameContext;
        _fakeGroup = inputContext.GetGroup(InputMatcher.AllOf(InputMatcher.FakeMoveInput));
        _fakeVisualGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.FakeVisualInputPosition));
    }

    public void Execute()
    {
        foreach (var inputEntity in _fakeGroup)
        {
            FakeMoveInputComponent fakeMoveInputComponent = inputEntity.fakeMoveInput;
            // Each input is applied to all markers rather than matched to one.
            foreach (var gameEntity in _fakeVisualGroup)
            {
                var visual = gameEntity.fakeVisualInputPosition.Visual;
                visual.SetTarget(fakeMoveInputComponent.Position);
                visual.Show();
            }
        }
    }
}
