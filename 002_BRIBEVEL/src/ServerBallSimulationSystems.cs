/*
 * Builds the feature that advances the ball by one tick. It runs the clock first, then server
 * input creation and ball simulation, and finally input cleanup.
 */
using Entitas;

public class ServerBallSimulationSystems : Feature
{
    public ServerBallSimulationSystems(Contexts contexts, GameplayParameters gameplayParameters)
        : base("Server Ball Simulation Systems")
    {
        Add(new ClockSystem(contexts.game, contexts.gameState));
        Add(new ServerBallInputCreatorSystem(contexts.game, contexts.input));
        Add(new BallSimulationSystems(contexts, gameplayParameters));
        Add(new ServerInputCleanupSystem(contexts.input));
    }
}
