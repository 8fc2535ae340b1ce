/*
 * Marker component in the Game context, tagged History.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game, History]
public class InGameComponent : IComponent { }
