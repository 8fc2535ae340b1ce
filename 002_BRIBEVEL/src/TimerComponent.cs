/*
 * Game component holding a float time.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class TimerComponent : IComponent {
    public float Time;
}
