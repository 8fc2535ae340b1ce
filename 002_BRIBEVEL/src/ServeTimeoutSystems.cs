/*
 * Runs the serve timeout systems in the order added: expired serves are resolved first, then
 * timers are cancelled, then new ones are started.
 */
using Entitas;

public class ServeTimeoutSystems : Feature
{
    public ServeTimeoutSystems(GameplayConfig config, Contexts contexts) : base("Serve Timeout Systems")
    {
        Add(new ServeTimeoutSystem(contexts.game, contexts.gameState, contexts.timeout));
        Add(new ServeTimeoutCancelSystem(contexts.input, contexts.gameState));
        Add(new ServeTimeoutCreateSystem(config, contexts.game, contexts.gameState));
    }
}
