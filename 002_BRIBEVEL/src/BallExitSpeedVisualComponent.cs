/*
 * Game component that holds an IBallExitSpeedView as its visual.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class BallExitSpeedVisualComponent : IComponent {
	public IBallExitSpeedView Visual;
}
