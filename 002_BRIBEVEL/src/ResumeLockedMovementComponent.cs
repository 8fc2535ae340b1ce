/*
 * Timeout component carrying a player id, indexed so entities can be found by it.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Timeout]
public class ResumeLockedMovementComponent : IComponent {
    [EntityIndex] public int PlayerId;
}
