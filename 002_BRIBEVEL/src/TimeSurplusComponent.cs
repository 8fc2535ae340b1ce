/*
 * Game component holding a single float time surplus.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class TimeSurplusComponent : IComponent {
    public float TimeSurplus;
}
