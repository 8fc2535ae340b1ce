/*
 * Game component holding an ITrajectoryVisual.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class TrajectoryVisualComponent : IComponent {
    public ITrajectoryVisual Visual;
}
