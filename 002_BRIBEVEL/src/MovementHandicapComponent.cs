/*
 * Game and History component holding one float handicap value.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game, History]
public class MovementHandicapComponent : IComponent {
    public float Value;
}
