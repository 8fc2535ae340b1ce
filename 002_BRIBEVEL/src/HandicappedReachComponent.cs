/*
 * Empty component in the Game and History contexts; only its presence matters.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game, History]
public class HandicappedReachComponent : IComponent {
}
