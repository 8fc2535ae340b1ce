/*
 * Runs the four flight-timeout systems in the order added. ThrowFlightTimeoutCreateSystem makes a
 * strokable timeout after an approved throw, and StrokeFlightTimeoutCreateSystem makes one when a
 * stroke delay expires.
 */
using Entitas;

public class PlayerTimeoutSystems : Feature
{
    public PlayerTimeoutSystems(GameplayConfig config, Contexts contexts) : base("Player Timeout Systems")
    {
        Add(new FlightTimeoutUpdateSystem(config, contexts.game, contexts.input, contexts.timeout));
        Add(new ThrowFlightTimeoutCreateSystem(config, contexts.game, contexts.input, contexts.timeout));
        Add(new StrokeFlightTimeoutCancelSystem(contexts.game, contexts.input, contexts.timeout));
        Add(new StrokeFlightTimeoutCreateSystem(config, contexts.game, contexts.input, contexts.timeout));
    }
}
