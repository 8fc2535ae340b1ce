/*
 * After a bot's stroke, this system waits out the bot's recovery time and then creates an approved
 * pre-identity input for it. It handles each bot player that is stroking, has stroked, and carries
 * recover time and a clock. For each such bot and each global clock, it compares the current tick
 * with the stroke's start tick plus the recovery duration converted to ticks.
 */
using Entitas;
using Pitaya.Models;
using UnityEngine;

public class BotAfterStrokeSystem : IExecuteSystem
{
    private GameContext _gameContext;
    private InputContext _inputContext;

    readonly IGroup<GameEntity> _strokedGroup;

    readonly IGroup<GameEntity> _globalClockGroup;

    public BotAfterStrokeSystem(GameContext gameContext, InputContext inputContext, GameStateContext gameStateContext)
    {
        _gameContext = gameContext;
        _inputContext = inputContext;
        _strokedGroup = gameContext.GetGroup(
            GameMatcher.AllOf(
                GameMatcher.Bot,
                GameMatcher.Player,
                GameMatcher.Stroking,
                GameMatcher.Stroked,
                GameMatcher.RecoverTime,
                GameMatcher.Clock
            ));

        _globalClockGroup = gameContext.GetGroup(
            GameMatcher.AllOf(
                GameMatcher.Clock,
                GameMatcher.GlobalClock
            ));
    }

    public void Execute()
    {
        foreach (var e in _strokedGroup)
        {
            foreach (var globalClockEntity in _globalClockGroup)
            {
                // Rounds up to whole ticks: 0.5 s at a 0.02 s scaled step gives 25 ticks, and 0.51
                // s gives 26.
                var recoverTimeInTicks = Mathf.CeilToInt(e.recoverTime.InitialDuration / _gameContext.timeScale.scaledFixedDeltaTime);

                //delay stroking input after recover by a bit to let the animation finisht
                if (globalClockEntity.clock.Tick > e.stroking.StartTick + recoverTimeInTicks)
                {
                    // A new input is created on every execute past that point, for as long as the
                    // bot stays in the group.
                    var preStrokeInputEntity = _inputContext.CreateEntity();
                    preStrokeInputEntity.AddPreIdentityInput(globalClockEntity.clock.Tick, e.player.Id);
                    preStrokeInputEntity.isApproved = true;
                }
            }
        }
    }
}
