/*
 * Marker component shared by the Game and GameState contexts and tagged Timeout.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game, GameState, Timeout]
public class DestroyWhenExpiredComponent : IComponent { }
