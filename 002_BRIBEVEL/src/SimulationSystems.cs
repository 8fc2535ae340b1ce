/// <summary>
/// The shared per-tick simulation runs the inbounds update, then player simulation, then ball
/// simulation.
/// </summary>
public class SimulationSystems : Feature
{
    public SimulationSystems(GameplayConfig config, Contexts contexts) : base("Simulation Systems")
    {
        Add(new InboundsUpdateSystem(contexts.game, contexts.gameState));
        Add(new PlayerSimulationSystems(config, contexts));
        Add(new BallSimulationSystems(contexts, config.Parameters));
    }
}
