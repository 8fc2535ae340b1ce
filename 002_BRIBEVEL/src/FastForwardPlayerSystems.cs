/*
 * Per-tick player replay set, in order: clock, move inputs copied from history for the tick,
 * player simulation, player history writing, and input cleanup last.
 */
using Entitas;

public class FastForwardPlayerSystems : Feature
{
    public FastForwardPlayerSystems(GameplayConfig gameplayConfig, Contexts contexts) : base("Client Player FF Systems")
    {
        Add(new ClockSystem(contexts.game, contexts.gameState));
        Add(new FastForwardInputCreatorSystem(contexts.game, contexts.history, contexts.input));
        Add(new PlayerSimulationSystems(gameplayConfig, contexts));
        Add(new PlayerHistoryWriterSystem(contexts.game, contexts.history, contexts.input));
        Add(new InputCleanupSystem(contexts.input));
    }
}
