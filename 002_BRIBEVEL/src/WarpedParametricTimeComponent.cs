/*
 * Game component holding a single float parametric time.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class WarpedParametricTimeComponent : IComponent {
    public float ParametricTime;
}
