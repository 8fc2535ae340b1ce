/// <summary>
/// Removes StartRally and then RetryServe from every game state entity that holds either.
/// </summary>
public class GameStateCleanupSystems : Feature {

    public GameStateCleanupSystems(Contexts contexts) : base("Game State Cleanup Systems") {

        Add(new StartRallyCleanupSystem(contexts.gameState));
        Add(new RetryServeCleanupSystem(contexts.gameState));
    }
}
