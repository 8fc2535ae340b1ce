/*
 * Game component holding a single float value.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class TimeToOpponentStrikeComponent : IComponent {
    public float Value;
}
