/*
 * Unique Game component, so only one entity holds the BallHitSplashVisual.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;


[Game, Unique]
public class BallHitVisualComponent :  IComponent {
	public BallHitSplashVisual Visual;
}
