/// <summary>
/// One server tick runs clock advance, pre-input promotion, move sanitizing, history writing,
/// shared simulation and stroke-delay creation, and finally destroys that tick's input entities.
/// </summary>
public class ServerSimulationSystems : Feature
{
    public ServerSimulationSystems(GameplayConfig config, Contexts contexts) : base("Server Simulation Systems")
    {
        Add(new ClockSystem(contexts.game, contexts.gameState));
        Add(new ServerPlayerInputCreatorSystem(contexts.game, contexts.input));
        Add(new PlayerMoveInputSanitizerSystem(contexts.game, contexts.gameState, contexts.input));
        Add(new ServerInputHistoryWriterSystems(contexts));
        Add(new SimulationSystems(config, contexts));
        Add(new ServerPlayerStrokeDelayCreateSystem(contexts.game, contexts.input, contexts.timeout));
        Add(new ServerInputCleanupSystem(contexts.input));
    }
}
