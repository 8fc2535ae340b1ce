/*
 * Game component holding one float value, without the History attribute.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class StaminaSpeedComponent : IComponent {
    public float Value;
}
