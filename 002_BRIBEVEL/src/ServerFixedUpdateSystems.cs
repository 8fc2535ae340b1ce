/// <summary>
/// Runs the server's fixed tick in Add order. It starts with the logger, spectator joins and cheat
/// handling, then input handling, bot input, input processing and virtual simulation of ball and
/// players. The clock, timers and main simulation follow, then timeouts, game-state flow, stamina,
/// acks, state watching and resync. Serialization, match-end handling and cleanup come last.
/// </summary>
public class ServerFixedUpdateSystems : Feature
{
    public ServerFixedUpdateSystems(GameplayConfig gameplayConfig, IGameplayMatchServer server, PhysicsAggregator physicsAggregator, GameplayAttributesFactory attributesFactory, Contexts contexts) : base("Server Fixed Systems")
    {
        Add(new LoggerSystem(contexts.game));
        Add(new SpectatorJoinSystem(server, contexts.game));
        Add(new ServerCheatsHandlerSystem(contexts.game, server, physicsAggregator, attributesFactory));
        //input handler
        Add(new ServerInputHandlerSystem(server, contexts.input, contexts.game));
        Add(new BotAfterStrokeSystem(contexts.game, contexts.input, contexts.gameState));
        Add(new BotPreInputSystems(gameplayConfig, contexts));
        Add(new InputServerSystem(contexts.input, contexts.game, contexts.timeout, contexts.gameState));
        Add(new StrokeCollisionHolderCleanupSystem(contexts.game));
        Add(new BallVirtualSimulationSystem(contexts.game, contexts.gameState, contexts.input, contexts.remoteState, gameplayConfig.Parameters));
        Add(new PlayerVirtualSimulationSystem(gameplayConfig, contexts.game, contexts.input, contexts.remoteState));
        Add(new GameStatePreResyncSystem(contexts.input, contexts.remoteState));
        // Clockables are enabled just before ClockSystem and disabled right after it. This pair
        // brackets only the clock, unlike the client features, where disabling runs last.
        Add(new ServerEnableClockableSystem(contexts.game, contexts.gameState));
        Add(new ClockSystem(contexts.game, contexts.gameState));
        Add(new ServerDisableClockableSystem(contexts.game, contexts.gameState));
        Add(new FixedTimerSystems(contexts));
        Add(new ServerSimulationSystem(new ServerSimulationSystems(gameplayConfig, contexts), contexts.game, contexts.input, contexts.timeout));
        Add(new PlayerTimeoutSystems(gameplayConfig, contexts));
        Add(new GameStateFlowSystems(gameplayConfig, contexts));
        Add(new StaminaRecoverSystem(gameplayConfig, contexts.game, contexts.gameState));
        Add(new InputAckSystem(contexts.game, contexts.input, contexts.remoteState, contexts.timeout));
        Add(new GameStateWatcherSystem(contexts.game, contexts.remoteState, contexts.gameState));
        Add(new ResyncSystems(contexts));
        // The serializers come after the flow, watcher and resync systems, so they send the state
        // those systems left in this tick.
        Add(new StartGameSerializerSystem(server, contexts.gameState));
        Add(new ServerSerializerSystems(server, contexts));
        Add(new MatchEndServerSystem(server, contexts.gameState, contexts.history));
        Add(new ReplayMatchEndServerSystem(server, contexts.gameState));
        //cleaning
        Add(new InputCleanupSystem(contexts.input));
        Add(new StateCleanupSystem(contexts.remoteState));
        Add(new LoggerCleanupSystem(contexts.game));
    }
}
