/*
 * Game and History component holding a start tick, a stroke type and an initial velocity.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game, History]
public class StrokingComponent : IComponent {
    public int StartTick;
    public StrokeType StrokeType;
    public UnityEngine.Vector3 InitialVelocity;
}
