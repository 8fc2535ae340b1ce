/// <summary>
/// Runs the client's fixed-tick pipeline in Add order. Logging comes first, and reconciliation runs
/// before clockables are enabled and the clock ticks. Timers and simulation follow, then ball
/// ownership, history writing and input serialization. After those come visuals and analytics that
/// read the simulated state.
/// </summary>
public class ClientFixedUpdateSystems : Feature
{
    public ClientFixedUpdateSystems(IGameplayClient client, ITennisAnalytics analytics, GameplayConfig gameplayConfig, Contexts contexts) : base("Client Fixed Systems")
    {
        Add(new LoggerSystem(contexts.game));
        Add(new ClientReconciliationSystems(client, gameplayConfig, contexts));
        Add(new EnableClockableSystem(contexts.game, contexts.gameState));
        Add(new ClockSystem(contexts.game, contexts.gameState));
        Add(new FixedTimerSystems(contexts));
        Add(new EmojiVisualSystem(contexts.game));
        Add(new CameraFrameBallSystem(contexts.game, contexts.gameState));
        Add(new SimulationSystems(gameplayConfig, contexts));
        Add(new BallOwnershipSystem(contexts.game));
        Add(new BallPhysicsVisualSystems(contexts));
        Add(new ClientHistoryWriterSystems(contexts));
        Add(new InputSerializerSystem(client, contexts.game, contexts.input));

        Add(new BallVisualTrailSystem(contexts.game));
        Add(new BallWarpParametricTimeSystem(contexts.game, gameplayConfig));
        Add(new CharacterVisualAnimationSystems(contexts, gameplayConfig));
        Add(new RegularMatchVisualSystems(gameplayConfig, contexts));
        Add(new AnalyticsSystems(contexts, analytics, gameplayConfig.Parameters));

        // Cleanup comes last so every system above can still read this tick's input and remote
        // state. Disabling clockables closes the pair opened by EnableClockableSystem.
        Add(new InputCleanupSystem(contexts.input));
        Add(new StateCleanupSystem(contexts.remoteState));
        Add(new LoggerCleanupSystem(contexts.game));
        Add(new DisableClockableSystem(contexts.game, contexts.gameState));
    }
}
