/*
 * Game and History component storing maximum, rally and current stamina as floats.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game, History]
public class StaminaComponent : IComponent {
    public float MaxValue;
    public float RallyValue;
    public float CurrentValue;
}
