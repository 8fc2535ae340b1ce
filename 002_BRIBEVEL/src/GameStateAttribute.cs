/// <summary>
/// Tags components for the GameState context during Entitas code generation.
/// </summary>
public sealed class GameStateAttribute : Entitas.CodeGeneration.Attributes.ContextAttribute {

    public GameStateAttribute() : base("GameState") {
    }
}
