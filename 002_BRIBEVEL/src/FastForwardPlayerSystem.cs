/*
 * Player counterpart of the ball fast-forward: each player with FastForward is marked Clockable,
 * the injected systems run Cleanup then Execute FastForward.Ticks times, Clockable is cleared, and
 * finally FastForward is removed.
 */
using Entitas;

public class FastForwardPlayerSystem : IExecuteSystem
{
    private Systems _systems;
    private IGroup<GameEntity> _fastForwardGroup;

    public FastForwardPlayerSystem(Systems systems, GameContext gameContext)
    {
        _systems = systems;
        _fastForwardGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Player, GameMatcher.FastForward, GameMatcher.Clock));
    }

    public void Execute()
    {
        foreach (var entity in _fastForwardGroup)
        {
            FastForwardComponent ff = entity.fastForward;
            
            // Enables extrapolation systems on the player
            entity.isClockable = true;
            
            for (int i = 0; i < ff.Ticks; i++)
            {
                _systems.Cleanup();
                _systems.Execute();
            }
            
            // Disables extrapolation systems on the player
            entity.isClockable = false;
        }

        // Removal goes through a GetEntities() copy because it takes entities out of the group
        // being iterated.
        foreach (var entity in _fastForwardGroup.GetEntities())
        {
            entity.RemoveFastForward();
        }
    }
}
