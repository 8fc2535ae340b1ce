/// <summary>
/// Fixed-step systems for practice mode; there is no network reconciliation or serialization here.
/// </summary>
public class PracticeFixedUpdateSystems : Feature
{
    public PracticeFixedUpdateSystems(Contexts contexts, GameplayConfig gameplayConfig, ITennisAnalytics analytics) : base("Practice Fixed Systems")
    {
        Add(new LoggerSystem(contexts.game));
        Add(new EnableClockableSystem(contexts.game, contexts.gameState));
        Add(new ClockSystem(contexts.game, contexts.gameState));
        Add(new FixedTimerSystems(contexts));         // <- Timer system need to be executed before any other regular logic system, if not, then there will be a delay by a TICK
        Add(new PracticeSystems(contexts,analytics)); // <- This need to be here because new movement request needs to be fired before the AI system
        Add(new RefereeMessageSystem(contexts.game)); // <- Practice Refeere message, used for set up
        // Short-lived messages are requested, shown, then their requests cleaned, in that order
        // within one tick.
        Add(new PracticeShortLivedMessageRequestSystems(contexts));
        Add(new GameplayShortLivedMessageShowSystem(contexts.game));
        Add(new GameplayShortLivedMessageRequestCleanupSystem(contexts.game));
        Add(new PracticeSimulationSystems(gameplayConfig, contexts));
        // Ball ownership runs after simulation so it sees this tick's stroke results.
        Add(new BallOwnershipSystem(contexts.game));
        // Create runs before remove so a timeout made this tick is seen by the remove system.
        Add(new LockedMovementTimeoutCreateSystem(gameplayConfig, contexts.game, contexts.input, contexts.timeout));
        Add(new LockedMovementRemoveSystem(contexts.game, contexts.input, contexts.timeout));
        Add(new BallWarpParametricTimeSystem(contexts.game, gameplayConfig));
        Add(new BallPhysicsVisualSystems(contexts));
        Add(new CharacterVisualAnimationSystems(contexts, gameplayConfig));
        Add(new CameraFrameBallSystem(contexts.game, contexts.gameState));
        //cleaning
        Add(new InputCleanupSystem(contexts.input));
        Add(new StateCleanupSystem(contexts.remoteState));
        Add(new LoggerCleanupSystem(contexts.game));
        Add(new DisableClockableSystem(contexts.game, contexts.gameState));
    }
}
