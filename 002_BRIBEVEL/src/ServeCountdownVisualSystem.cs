/*
 * Shows a countdown on each countdown-timer entity whose owner is the current server, computed
 * from the serve rule's fixed timer.
 */
using Entitas;

public class ServeCountdownVisualSystem : IExecuteSystem
{
    private readonly GameContext _gameContext;
    private readonly IGroup<GameStateEntity> _serveGroup;
    private readonly IGroup<GameEntity> _visualGroup;

    public ServeCountdownVisualSystem(GameContext context, GameStateContext gameStateContext)
    {
        _gameContext = context;
        _serveGroup = gameStateContext.GetGroup(GameStateMatcher.AllOf(
            GameStateMatcher.Serve, GameStateMatcher.FixedTimer));
        _visualGroup = context.GetGroup(GameMatcher.AllOf(GameMatcher.CountdownTimer, GameMatcher.Owner));
    }

    public void Execute()
    {
        foreach (var visualEntity in _visualGroup)
        {
            bool shouldBeVisible = false;
            foreach (var rulesEntity in _serveGroup)
            {
                if (rulesEntity.serve.ServerId == visualEntity.owner.Id)
                {
                    // Converts the remaining ticks to seconds and subtracts 2. For example, 200
                    // ticks at 0.02 gives 4 - 2 = 2. The timer stays visible in the range (-1, 3],
                    // and rounding up means the numbers shown run 3, 2, 1, 0.
                    float secondsTillServe = rulesEntity.fixedTimer.Ticks *
                                             _gameContext.timeScale.unscaledFixedDeltaTime - 2f; // ball thorw ticks
                    shouldBeVisible = secondsTillServe <= 3 && secondsTillServe > -1;

                    visualEntity.countdownTimer.Countdown = UnityEngine.Mathf.CeilToInt(secondsTillServe);
                }
            }

            // Visibility falls back to false on every execution unless a serve rule for this owner
            // is found.
            visualEntity.countdownTimer.Visible = shouldBeVisible;
        }
    }
}
