/*
 * Makes a serving bot throw at a fixed point on the serve timer. It handles each bot that is the
 * server but not yet serving or stroking. It converts the bot serve timeout to ticks and subtracts
 * the timer's tick count. When the result is exactly 100, it creates a pre-throw input at the
 * current global tick.
 */
using Pitaya.Models;
using Entitas;

public class BotPreThrowInputSystem : IExecuteSystem
{
    readonly GameplayConfig _config;

    readonly InputContext _inputContext;

    readonly GameContext _gameContext;

    readonly IGroup<GameEntity> _botGroup;

    readonly IGroup<GameEntity> _ballGroup;

    readonly IGroup<GameStateEntity> _serveTimeoutGroup;

    public BotPreThrowInputSystem(GameplayConfig config, GameContext gameContext, InputContext inputContext, GameStateContext gameStateContext)
    {
        _config = config;
        _gameContext = gameContext;
        _inputContext = inputContext;

        _botGroup = gameContext.GetGroup(
            GameMatcher.AllOf(
                GameMatcher.Bot,
                GameMatcher.Server)
                    .NoneOf(
                        GameMatcher.Serving,
                        GameMatcher.Stroker));

        _ballGroup = gameContext.GetGroup(
            GameMatcher.AllOf(
                GameMatcher.Ball));

        _serveTimeoutGroup = gameStateContext.GetGroup(
            GameStateMatcher.AllOf(
                GameStateMatcher.Serve,
                GameStateMatcher.FixedTimer));
    }

    public void Execute()
    {
        foreach (var botEntity in _botGroup)
        {
            foreach (var ballEntity in _ballGroup)
            {
                foreach (var serveTimeoutEntity in _serveTimeoutGroup)
                {
                    var serveTimeInTicks = serveTimeoutEntity.fixedTimer.Ticks;

                    // Converts seconds to ticks with the unscaled step and truncates. For example,
                    // 5 s at 0.02 s gives 250 ticks, so the input fires when the timer reads 150.
                    var serveTimeoutInTicks = (int) (_config.Parameters.BotMatchServeTimeout / _gameContext.timeScale.unscaledFixedDeltaTime);
                    var tickDifference = serveTimeoutInTicks - serveTimeInTicks;

                    // Exact equality fires on one timer value only. The ball is never read, so one
                    // input is made per ball entity.
                    if (tickDifference == 100)
                    {
                        CreatePreThrowInput(botEntity.player.Id);
                    }
                }
            }
        }
    }

    void CreatePreThrowInput(int botId)
    {
        var onTick = _gameContext.globalClockEntity.clock.Tick;
        _inputContext.CreateEntity()
            .AddPreThrowInput(onTick, botId);
        Logger.Log("Add pre throw input for bot " + botId + " at sim tick " + onTick);
    }
}
