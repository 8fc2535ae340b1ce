/// <summary>
/// Tags component classes for the Entitas context named "Game".
/// </summary>
public sealed class GameAttribute : Entitas.CodeGeneration.Attributes.ContextAttribute {

    public GameAttribute() : base("Game") {
    }
}
