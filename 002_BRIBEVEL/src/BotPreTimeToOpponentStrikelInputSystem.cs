/*
 * Tells each striking bot how long it has until its opponent strikes. It handles each stroker bot
 * with a team and no TimeToOpponentStrike yet, once per ball and per stroke collision holder. For
 * each, it looks up the opposing team's single entity and gets the time from
 * MathUtil.TimeToOpponentStrike. It then creates an input carrying that time at the current global
 * tick.
 */
using Entitas;
using Pitaya.Models;
using UnityEngine;

public class BotPreTimeToOpponentStrikelInputSystem : IExecuteSystem
{
    readonly GameContext _gameContext;

    readonly InputContext _inputContext;

    readonly IGroup<GameEntity> _botGroup;

    readonly IGroup<GameEntity> _ballGroup;

    readonly IGroup<GameEntity> _collisionGroup;

    public BotPreTimeToOpponentStrikelInputSystem(GameContext gameContext, InputContext inputContext)
    {
        _gameContext = gameContext;
        _inputContext = inputContext;

        _botGroup = gameContext.GetGroup(
            GameMatcher.AllOf(
                GameMatcher.Bot,
                GameMatcher.Stroker,
                GameMatcher.Team
                ).NoneOf(
                    GameMatcher.TimeToOpponentStrike));

        _ballGroup = gameContext.GetGroup(
            GameMatcher.AllOf(
                GameMatcher.Ball));

        _collisionGroup = gameContext.GetGroup(
            GameMatcher.AllOf(
                GameMatcher.StrokeCollisionHolder));
    }

    public void Execute()
    {
        foreach (var botPlayerEntity in _botGroup)
        {
            foreach (var e in _ballGroup)
            {
                // The holder is never read; it only gates the body, which runs once per holder.
                foreach (var h in _collisionGroup)
                {
                    // SingleEntity expects exactly one entity on the opposing team and throws
                    // otherwise.
                    var strokingPlayerEntity = _gameContext.GetEntitiesWithTeam(botPlayerEntity.team.GetOpponentTeam()).SingleEntity();
                    var timeToOpponentStrike = MathUtil.TimeToOpponentStrike(e, strokingPlayerEntity);

                    if (botPlayerEntity.team.Team != strokingPlayerEntity.team.Team)
                    {
                        CreateReceiveBallInput(botPlayerEntity.player.Id, timeToOpponentStrike);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Despite its name, this creates a pre-time-to-opponent-strike input carrying the given time
    /// at the current tick.
    /// </summary>
    void CreateReceiveBallInput(int botId, float time)
    {
        var onTick = _gameContext.globalClockEntity.clock.Tick;
        _inputContext.CreateEntity()
            .AddPreTimeToOpponentStrikeInput(onTick, botId, time);
        Logger.Log("Add pre time to opponent strike input for bot " + botId + " at sim tick " + onTick);
    }
}
