/*
 * Moves receiving bots into place when a rally starts or a serve is retried. While any game state
 * entity holds RetryServe or StartRally, each non-server bot with a serve-receive move and a
 * position gets a pre-move input for the next tick. Its target is pushed away from z = 0 and given
 * a random drift. The input entity also receives a matching clock, the bot as owner and the
 * waiting flag.
 */
using Entitas;
using UnityEngine;
using Pitaya.Models;
using Pitaya.OfflineModels;
using System;

public class BotPreMoveOnServeReceiveSystem : IExecuteSystem
{
    private GameContext _gameContext;
    private InputContext _inputContext;

    readonly IGroup<GameEntity> _receiveServeMoverGroup;

    readonly IGroup<GameEntity> _globalClockGroup;

    readonly IGroup<GameStateEntity> _rallyGroup;

    readonly IGroup<GameStateEntity> _rallyBeginGroup;

    public BotPreMoveOnServeReceiveSystem(GameContext gameContext, InputContext inputContext, GameStateContext gameStateContext)
    {
        _gameContext = gameContext;
        _inputContext = inputContext;

        _receiveServeMoverGroup = gameContext.GetGroup(
            GameMatcher.AllOf(
                GameMatcher.Bot,
                GameMatcher.BotServeReceiveMove,
                GameMatcher.Position)
            .NoneOf(
                GameMatcher.Server));

        _globalClockGroup = gameContext.GetGroup(
            GameMatcher.AllOf(
                GameMatcher.Clock,
                GameMatcher.GlobalClock));

        _rallyGroup = gameStateContext.GetGroup(GameStateMatcher.RallyCounter);

        _rallyBeginGroup = gameStateContext.GetGroup(
            GameStateMatcher.AnyOf(
                GameStateMatcher.RetryServe,
                GameStateMatcher.StartRally));
    }

    public void Execute()
    {
        // This loop only gates the body, which reads nothing from its entity and runs once per
        // entity holding RetryServe or StartRally.
        foreach (var preLerpedInputEntity in _rallyBeginGroup)
        {
            foreach (var mover in _receiveServeMoverGroup)
            {
                foreach (var globalClockEntity in _globalClockGroup)
                {
                    foreach (var rallyEntity in _rallyGroup)
                    {
                        // On a retried serve every mover qualifies; on a fresh rally start, a bot
                        // whose id equals the server id is skipped. Both tests read the rally
                        // counter entity, not the gating entity.
                        if (rallyEntity.hasRetryServe || (rallyEntity.hasStartRally && rallyEntity.startRally.ServerId != mover.bot.Id))
                        {
                            var targetPosition = GetTargetPosition(mover);
                            // The input is stamped one tick ahead of the global clock, and the
                            // same tick goes on its clock component.
                            int onTick = globalClockEntity.clock.Tick + 1;

                            var preMoveInputEntity = _inputContext.CreateEntity();
                            preMoveInputEntity.AddPreMoveInput(onTick, mover.bot.Id, targetPosition, rallyEntity.rallyCounter.Rally);
                            preMoveInputEntity.AddClock(onTick);
                            preMoveInputEntity.AddOwner(mover.bot.Id);
                            preMoveInputEntity.isWaiting = true;
                            Logger.Log("Create pre stroke input for player " + mover.bot.Id
                                + " at sim tick " + onTick + ", on server tick " + globalClockEntity.clock.Tick);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Pushes 3.5 units along z away from z = 0, then adds a unit-circle sample scaled by 1.5.
    /// Before drift, a bot at z = 4 aims for 7.5 and one at z = -4 aims for -7.5. A bot exactly at
    /// z = 0 goes negative.
    /// </summary>
    private Vector3 GetTargetPosition(GameEntity botEntity)
    {
        var awayFromNetOffset = 3.5f * Vector3.forward * (botEntity.position.Position.z > 0 ? 1 : -1);
        var drift = 1.5f * UnityEngine.Random.insideUnitCircle.To3d();
        var returnPoint = botEntity.position.Position + awayFromNetOffset + drift;

        return returnPoint;
    }
}
