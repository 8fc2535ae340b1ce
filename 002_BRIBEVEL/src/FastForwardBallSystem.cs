/*
 * Runs the ball fast-forward systems once per tick in each ball's FastForward.Ticks. The ball is
 * marked Clockable only during that loop, and FastForward is removed afterwards.
 */
using Entitas;

public class FastForwardBallSystem : IExecuteSystem
{
    private FastForwardBallSystems _systems;
    private IGroup<GameEntity> _fastForwardGroup;

    public FastForwardBallSystem(FastForwardBallSystems systems, GameContext gameContext)
    {
        _systems = systems;
        _fastForwardGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball, GameMatcher.FastForward, GameMatcher.Clock));
    }

    public void Execute()
    {
        foreach (var entity in _fastForwardGroup)
        {
            FastForwardComponent ff = entity.fastForward;
            
            // Enables extrapolation systems on the ball
            entity.isClockable = true;

            // Ticks of 3 gives three Cleanup/Execute passes; zero or less runs none, yet
            // FastForward is still removed below.
            for (int i = 0; i < ff.Ticks; i++)
            {
                _systems.Cleanup();
                _systems.Execute();
            }
            
            // Disables extrapolation systems on the ball
            entity.isClockable = false;
        }

        // GetEntities() takes a copy because removing FastForward drops the entity from this group
        // while it is walked; toggling Clockable above does not, since the matcher ignores it.
        foreach (var entity in _fastForwardGroup.GetEntities())
        {
            entity.RemoveFastForward();
        }
    }
}
