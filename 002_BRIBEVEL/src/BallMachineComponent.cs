using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Ball machine entities; holds the spawn point of launched balls.
/// </summary>
[Game]
public class BallMachineComponent : IComponent {
    public UnityEngine.Vector3 SpawnPoint;
}
