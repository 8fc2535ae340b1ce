/*
 * Bundles the bot systems into one Entitas feature that runs them in the order they are added. The
 * cleanup and countdown come first, then each system that creates pre-input entities.
 */
using Entitas;

public class BotPreInputSystems : Feature
{
    public BotPreInputSystems(GameplayConfig config, Contexts contexts) : base("Bot Pre Input Systems")
    {
        // Cleanup runs first, so a BotStrokeDecision flag added by a later system in this pass is
        // still there when BotPreStrokeInputSystem, which requires it, executes.
        Add(new BotDecisionCleanupSystem(contexts.game));
        Add(new BotStrokeDecisionCountdownSystem(contexts.game, contexts.timeout));
        Add(new BotPreReceiveBallInputSystem(contexts.game, contexts.input, contexts.timeout));
        Add(new BotPreStrokeInputSystem(config, contexts.game, contexts.gameState, contexts.input));
        Add(new BotPreThrowInputSystem(config, contexts.game, contexts.input, contexts.gameState));
        Add(new BotPreTimeToOpponentStrikelInputSystem(contexts.game, contexts.input));
        Add(new BotPreMoveOnAutomaticWalkSystem(contexts.game, contexts.input, contexts.gameState));
        Add(new BotPreMoveOnServeReceiveSystem(contexts.game, contexts.input, contexts.gameState));
    }
}
