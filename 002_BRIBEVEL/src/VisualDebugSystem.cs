/*
 * On each Execute, passes the position of every entity that has a Position component to
 * MonoBehaviorDrawer, which draws them on its next gizmo pass.
 */
using Entitas;

public class VisualDebugSystem : IExecuteSystem
{

    private IGameRules _gameRules;
    private readonly GameContext _context;
    private readonly IGroup<GameEntity> _group;

    public VisualDebugSystem(GameContext context)
    {
        _context = context;
        _group = context.GetGroup(GameMatcher.AllOf(GameMatcher.Position));
    }

    public void Execute()
    {
        foreach (GameEntity entity in _group)
        {
            MonoBehaviorDrawer.AddPosition(entity.position.Position);
        }
    }
}
