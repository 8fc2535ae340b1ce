/*
 * Game component holding a reference to a BallShade object.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class BallShadeComponent : IComponent {
    public BallShade shade;
}
