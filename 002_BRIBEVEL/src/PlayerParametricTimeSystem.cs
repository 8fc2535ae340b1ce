/*
 * Advances Movement.ParametricTime by the scaled fixed delta, for example 0.02 per run, on each
 * clockable moving entity; PlayerMovementSystem turns this time into a position.
 */
using Entitas;

public class PlayerParametricTimeSystem : IExecuteSystem
{
    readonly GameContext _gameContext;
    readonly IGroup<GameEntity> _group;

    public PlayerParametricTimeSystem(GameContext context)
    {
        _gameContext = context;
        _group = context.GetGroup(GameMatcher.AllOf(GameMatcher.Movement, GameMatcher.Clockable));
    }

    public void Execute()
    {
        foreach (var entity in _group)
        {
            entity.movement.ParametricTime += _gameContext.timeScale.scaledFixedDeltaTime;
        }
    }
}
