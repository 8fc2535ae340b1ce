/*
 * Game and History component holding one float speed value.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game, History]
public class SpeedComponent : IComponent {
    public float Value;
}
