using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Reception position of the ball, tracked in history.
/// </summary>
[Game, History]
public class BallReceptionComponent : IComponent {
    public UnityEngine.Vector3 Position;
}
