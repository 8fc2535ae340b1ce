/*
 * Groups the player movement systems into one feature that runs them in the order they are added.
 * Parametric time is advanced before anything reads it, and let responses run before
 * PlayerMovementSystem, so a Movement created there is positioned in the same run.
 */
using Entitas;

public class PlayerMovementSystems : Feature
{
    public PlayerMovementSystems(GameplayConfig config, Contexts contexts)
        : base("Player Movement Systems")
    {
        Add(new PlayerMovementStateSystem(config, contexts.game, contexts.input, contexts.gameState));
        Add(new PlayerSpeedUpdateSystem(contexts.game));
        Add(new PlayerParametricTimeSystem(contexts.game));
        Add(new PlayerRecoverSystem(contexts.game));
        Add(new PlayerAutomaticWalkSystem(contexts.game));
        Add(new PlayerResponseSystem(contexts.game));
        Add(new PlayerLetResponseSystem(contexts.game));
        Add(new PlayerMovementSystem(contexts.game));
    }
}
