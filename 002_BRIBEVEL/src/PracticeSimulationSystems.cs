/// <summary>
/// The practice pipeline runs, in order, inbounds update, player simulation, ball simulation, serve
/// cleanup and then the ball-machine systems.
/// </summary>
public class PracticeSimulationSystems : Feature
{
    public PracticeSimulationSystems(GameplayConfig config, Contexts contexts) : base("Practice Simulation Systems")
    {
        Add(new InboundsUpdateSystem(contexts.game, contexts.gameState));
        Add(new PlayerSimulationSystems(config, contexts));
        Add(new BallSimulationSystems(contexts, config.Parameters));

        Add(new CleanServeSystem(contexts.game,contexts.input));

        Add(new BallMachineSystems(config, contexts));
    }
}
