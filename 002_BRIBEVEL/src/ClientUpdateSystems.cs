/// <summary>
/// Runs the client's per-frame work in Add order. Logger and timers come first, then interpolation,
/// ball visuals and cameras. Gesture input, practice strokes and the trajectory, swipe, hint and
/// feedback visuals follow, and a block of cleanup systems closes the frame. Because the Feature
/// executes in Add order, any system that reads aim, swipe or touch input must sit above the
/// cleanup block that clears it.
/// </summary>
public class ClientUpdateSystems : Feature
{
    public ClientUpdateSystems(GameplayConfig config, GestureRecognizer gestureRecognizer, Contexts contexts, IMetagamePlayerCacheReadonly playerCache, IPlayerTutorialCacheReadonly tutorialCache) : base("Client Systems")

    {
        Add(new LoggerSystem(contexts.game));
        Add(new TimerSystems(contexts));
        Add(new InterpolationSystem(contexts.game));
        //events
        Add(new BallVisualSystems(contexts));
        Add(new CameraServingSideSystem(contexts.game, contexts.gameState));
        Add(new TeleportCameraSystem(contexts.game));
        //cameras
        Add(new CameraSystem(config, contexts.game, contexts.gameState));
        //visuals
        Add(new StaminaVisualSystem(contexts.game));
        Add(new PlayerInputSystems(gestureRecognizer, config, contexts));
        Add(new PracticeStrokeCleanupSystem(contexts.game));
        Add(new PracticeStrokeCreateSystem(contexts.game));
        Add(new PracticeHitBallWatcherSystem(contexts.game,contexts.input));
        Add(new PlayerVisualPositionInputSystem(contexts.game, contexts.history, contexts.input));
        Add(new PlayerVisualFakePositionInputSystem(contexts.game, contexts.input));
        Add(new TrajectoryTargetVisualSystems(contexts, config));
        Add(new SwipeColorToTrajectorySystem(contexts.game));
        Add(new TrajectoryDrawSystem(contexts.game, contexts.input, contexts.gameState));
        Add(new SwipeVisualSystems(config, contexts));
        Add(new GameHintsVisualSystem(contexts.game, contexts.input, contexts.gameState, playerCache, tutorialCache));
        Add(new ServiceIndicatorVisualSystem(contexts.game));
        Add(new CameraShakeSystem(contexts.game, contexts.input));
        Add(new SwipeHapticFeedbackSystem(contexts.game, contexts.input));
        Add(new TouchFeedbackVisibilitySystem(contexts.game, contexts.input));
        Add(new ServeAreaVisualSystems(contexts));
        Add(new ServeSpeedVisualSystem(contexts.game));
        //cleaning
        Add(new StrokeCollisionHolderCleanupSystem(contexts.game));
        Add(new AimCleanupSystem(contexts.game, contexts.input));
        Add(new StrokeInputTimeoutCleanupSystem(contexts.game));
        Add(new SwipeCleanupSystem(contexts.game, contexts.input));
        // Destroying LateDestroy entities near the end of the frame lets every system above still
        // reach them this frame. Only touch input cleanup and logger cleanup come after it.
        Add(new LateDestroySystem(contexts.game));
        Add(new TouchInputCleanupSystem(contexts.input));
        Add(new LoggerCleanupSystem(contexts.game));
    }
}

/// <summary>
/// The server's per-frame feature holds only the logger system and its cleanup, in the same
/// first-and-last order the client features use.
/// </summary>
public class ServerUpdateSystems : Feature
{
    public ServerUpdateSystems(Contexts contexts) : base("Server Systems")
    {
        Add(new LoggerSystem(contexts.game));
        Add(new LoggerCleanupSystem(contexts.game));
    }
}
