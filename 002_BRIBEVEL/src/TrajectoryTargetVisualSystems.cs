/// <summary>
/// Bundles the trajectory target visual systems into one Entitas feature that runs them in the
/// order they are added. The ground target position, size and visibility systems come first, then
/// the net size, inbounds and shrink-animation systems, and the net position systems come last.
/// </summary>
public class TrajectoryTargetVisualSystems : Feature
{
  public TrajectoryTargetVisualSystems(Contexts contexts, GameplayConfig config) : base("Random Polar Visual Systems")
  {
    Add(new TrajectoryTargetDragVisualPositionSystem(contexts.game));
    Add(new TrajectoryTargetVisualPositionSystem(contexts.game, contexts.input));
    Add(new RandomTrajectoryTargetVisualSizeSystem(contexts.game, config));
    Add(new TrajectoryTargetVisibilitySystem(contexts.game));

    Add(new TrajectoryTargetNetVisualSizeSystem(contexts.game, contexts.input, config));
    Add(new RandomPolarNetInboundsSystem(contexts.game, contexts.gameState));
    
    Add(new ErrorProjectionShrinkAnimationSystem(contexts.game, contexts.input, config.Parameters));

    Add(new TrajectoryTargetNetPositionSystem(contexts.game, contexts.gameState));
    Add(new TrajectoryTargetNetTargetPositionSystem(contexts.game, contexts.gameState));
  }
}
