/*
 * Destroys every entity marked LateDestroy each time it runs. GetEntities returns a copy, so
 * destroying entities during the loop does not change what is iterated.
 */
using Entitas;

public class LateDestroySystem : IExecuteSystem
{
    private readonly GameContext _gameContext;
    private readonly IGroup<GameEntity> _group;

    public LateDestroySystem(GameContext gameContext)
    {
        _group = gameContext.GetGroup(GameMatcher.LateDestroy);
    }

    public void Execute()
    {
        foreach (var entity in _group.GetEntities())
        {
            entity.Destroy();
        }
    }
}
