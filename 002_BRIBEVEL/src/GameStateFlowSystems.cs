/*
 * Assembles the game state flow, which executes in the order the systems are added. StartRally and
 * RetryServe added during one pass are removed at the start of the next, so the systems after
 * EndServeSystem and EndRallySystem see them for one pass. ThrowMissed is cleared before
 * FlightOutcomeSystem may set it again, and InboundsUpdateSystem runs after every other system in
 * this list.
 */
using UnityEngine;
using Entitas;

public class GameStateFlowSystems : Feature {

    public GameStateFlowSystems(GameplayConfig gameplayConfig, Contexts contexts) : base("Game State Flow Systems") {
        Add(new GameStateCleanupSystems(contexts));
        Add(new EndServeSystem(contexts.game, contexts.gameState));
        Add(new EndRallySystem(contexts.gameState));
        Add(new RallyCounterSystem(contexts.gameState));
        Add(new StartRallyWhenGameStartsSystem(contexts.gameState));
        Add(new StartRallySystem(contexts.game, contexts.gameState));
        Add(new RetryServeSystem(contexts.game, contexts.gameState));
        Add(new ServePositionEnforceSystem(contexts.game, contexts.gameState));
        Add(new ServeStateBroadcastSystem(contexts.game, contexts.gameState, contexts.remoteState));
        Add(new StrokeTimeoutSystem(contexts.game, contexts.timeout));
        Add(new ThrowMissedCleanupSystem(contexts.gameState));
        Add(new FlightOutcomeSystem(contexts.game, contexts.gameState, contexts.timeout));
        Add(new ServeTimeoutSystems(gameplayConfig, contexts));
        Add(new OfficialReviewSystem(gameplayConfig, contexts.game, contexts.gameState));
        Add(new ScoreUpdateSystem(contexts.game, contexts.gameState));
        Add(new IntermissionSystem(gameplayConfig, contexts.gameState));
        Add(new InboundsUpdateSystem(contexts.game, contexts.gameState));
    }
}
