/*
 * Game component holding a reference to a CameraImpulseSource.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class CameraImpulseSourceComponent : IComponent {
    public CameraImpulseSource Source;
}
