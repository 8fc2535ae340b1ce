/*
 * Game component carrying an Id that is indexed for entity lookup.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class SpectatorComponent : IComponent {
    [EntityIndex] public int Id;
}
