/*
 * Prepares opposing bots to receive once a stroke delay expires. For each bot whose movement is
 * not locked and each expired stroke-delay timeout, it finds the player the timeout names. If that
 * player is on another team, it creates a pre-receive-ball input for the bot at the current global
 * tick.
 */
using Entitas;
using Pitaya.Models;
using UnityEngine;

public class BotPreReceiveBallInputSystem : IExecuteSystem
{
    readonly GameContext _gameContext;

    readonly InputContext _inputContext;

    readonly IGroup<GameEntity> _botGroup;

    readonly IGroup<TimeoutEntity> _timeoutGroup;

    public BotPreReceiveBallInputSystem(GameContext gameContext, InputContext inputContext, TimeoutContext timeoutContext)
    {
        _gameContext = gameContext;
        _inputContext = inputContext;

        _botGroup = gameContext.GetGroup(
            GameMatcher.AllOf(
                GameMatcher.Bot)
                .NoneOf(
                    GameMatcher.LockedMovement));

        _timeoutGroup = timeoutContext.GetGroup(
            TimeoutMatcher.AllOf(
                TimeoutMatcher.StrokeDelay,
                TimeoutMatcher.Expired));
    }

    public void Execute()
    {
        foreach (var botPlayerEntity in _botGroup)
        {
            foreach (var timeoutEntity in _timeoutGroup)
            {
                // SingleEntity expects exactly one player entity with that id and throws
                // otherwise.
                var strokingPlayerEntity = _gameContext.GetEntitiesWithPlayer(timeoutEntity.strokeDelay.PlayerId).SingleEntity();
                // Bots on the stroker's own team get no input; otherwise one input is made per
                // expired timeout per execute.
                if (botPlayerEntity.team.Team != strokingPlayerEntity.team.Team)
                {
                    CreateReceiveBallInput(botPlayerEntity.player.Id);
                }
            }
        }
    }

    void CreateReceiveBallInput(int botId)
    {
        var onTick = _gameContext.globalClockEntity.clock.Tick;
        _inputContext.CreateEntity()
            .AddPreReceiveBallInput(onTick, botId);
        Logger.Log("Add pre receive ball input for bot " + botId + " at sim tick " + onTick);
    }
}
