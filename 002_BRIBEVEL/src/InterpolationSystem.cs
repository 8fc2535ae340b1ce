/*
 * Smooths each rendered root transform toward its entity's simulated position by moving a fixed
 * fraction of the remaining gap on every execution.
 */
using Entitas;

public class InterpolationSystem : IExecuteSystem
{
    private readonly GameContext _context;
    private readonly IGroup<GameEntity> _group;

    public InterpolationSystem(GameContext context)
    {
        _context = context;

        _group = context.GetGroup(GameMatcher.AllOf(
                                      GameMatcher.Position,
                                      GameMatcher.RootTransform,
                                      GameMatcher.Interpolation));
    }

    public void Execute()
    {
        foreach (var e in _group)
        {
            var rootTransform = e.rootTransform;
            // The lerp starts from the current transform position, so Ratio 0.5 halves the gap on
            // each call (4, then 2, then 1) and never quite closes it. Ratio 1 snaps to the
            // position and 0 freezes the transform.
            rootTransform.Transform.position = UnityEngine.Vector3.Lerp(rootTransform.Transform.position, e.position.Position, e.interpolation.Ratio);
        }
    }
}
