/*
 * When any entity carries both a practice exit event and the valid flag, every practice end view
 * is told that home was pressed, and this repeats on each Execute while such an entity exists.
 */
using Entitas;

public class PracticeExitSystem : IExecuteSystem
{
    private IGroup<GameEntity> _exitGroup;
    private IGroup<GameEntity> _practiceEndViewGroup;

    public PracticeExitSystem(GameContext gameContext)
    {
        _exitGroup = gameContext.GetGroup(
            GameMatcher.AllOf(
                GameMatcher.PracticeExitEvent, 
                GameMatcher.PracticeValidEvent)
        );

        _practiceEndViewGroup = gameContext.GetGroup(GameMatcher.PracticeEndView);
    }

    public void Execute()
    {
        if(_exitGroup.count > 0)
        {
            foreach (var entity in _practiceEndViewGroup)
            {
                entity.practiceEndView.View.PressedHome();
            }
        }
    }
}
