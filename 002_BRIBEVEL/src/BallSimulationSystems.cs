/*
 * Groups the ball simulation systems into one feature run in the order added, so each tick the
 * ball's parametric time advances before throws are handled. Last tick's stroke collisions are
 * cleaned up before new ones are created, and strokes are processed before scoring and score
 * overrides.
 */
using Entitas;

public class BallSimulationSystems : Feature
{
    public BallSimulationSystems(Contexts contexts, GameplayParameters gameplayParameters) : base("Ball Simulation Systems")
    {
        Add(new BallParametricMovementSystem(contexts.game));
        Add(new BallThrowStateCreateSystem(contexts.input, contexts.game));
        Add(new BallStrokeCollisionCleanupSystem(contexts.game));
        Add(new BallStrokeCreateCollisionSystem(contexts.game));
        Add(new BallStrokeSystem(contexts.game, contexts.gameState, gameplayParameters));
        Add(new BallScoreSystem(contexts.game, contexts.input));
        Add(new BallScoreOverrideSystem(contexts.game, contexts.input));
    }
}
