/// <summary>
/// Runs visibility before position, so serve areas shown this frame are also placed this frame.
/// </summary>
public class ServeAreaVisualSystems : Feature
{
    public ServeAreaVisualSystems (Contexts contexts) : base ("Serve Area Visual Systems")
    {
        Add (new ServeAreaVisibilitySystem(contexts.game, contexts.gameState));
        Add (new ServeAreaPositionSystem(contexts.game, contexts.gameState));
    }
}
