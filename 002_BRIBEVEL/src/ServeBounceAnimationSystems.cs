/// <summary>
/// Bundles the serve bounce system and its idle counterpart into one feature, executed in that
/// order.
/// </summary>
public class ServeBounceAnimationSystems : Feature
{
    public ServeBounceAnimationSystems(Contexts contexts) : base("Serve Bounce Animation Systems")
    {
        Add(new ServeBounceSystem(contexts.game));
        Add(new ServeBounceIdleSystem(contexts.game, contexts.gameState));
    }
}
