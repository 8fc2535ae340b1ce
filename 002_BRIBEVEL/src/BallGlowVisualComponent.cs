/*
 * Unique Game component, so only one entity can hold the BallGlowVisual.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game, Unique]
public class BallGlowVisualComponent : IComponent {
	public BallGlowVisual Visual;
}
