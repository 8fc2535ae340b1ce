/// <summary>
/// Runs trail drawing, then color, late-input animation and enabling, so the Enabled flag set here
/// only affects touches in later frames.
/// </summary>
public class SwipeVisualSystems : Feature
{
    public SwipeVisualSystems (GameplayConfig config, Contexts contexts) : base ("Swipe Visual Systems")
    {
        Add (new SwipeVisualSystem(contexts.game, contexts.input));
        Add (new SwipeColorVisualSystem (config, contexts.game, contexts.input));
        Add (new LateSwipeVisualSystem (contexts.game, contexts.input));
        Add (new SwipeEnableVisualSystem (contexts.game));
    }
}
