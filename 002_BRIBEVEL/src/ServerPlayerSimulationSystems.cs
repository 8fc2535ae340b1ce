/*
 * Runs one server simulation tick for players. The clock advances first, then player inputs are
 * created and sanitized. The shared player simulation runs next, then stroke delay timers are
 * created, and input cleanup is added last.
 */
using Entitas;

public class ServerPlayerSimulationSystems : Feature {
    public ServerPlayerSimulationSystems(GameplayConfig config, Contexts contexts) 
        : base("Server Player Simulation Systems") {
        Add(new ClockSystem(contexts.game, contexts.gameState));
        Add(new ServerPlayerInputCreatorSystem(contexts.game, contexts.input));
        Add(new PlayerMoveInputSanitizerSystem(contexts.game, contexts.gameState, contexts.input));
        Add(new PlayerSimulationSystems(config, contexts));
        Add(new ServerPlayerStrokeDelayCreateSystem(contexts.game, contexts.input, contexts.timeout));
        Add(new ServerInputCleanupSystem(contexts.input));
    }
}
