using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Flag component tracked in history; it carries no data.
/// </summary>
[Game, History]
public class BallReceptionComponent : IComponent {
}
