/*
 * Feeds each fast-walking bot's movement target into the input context as a pre-move input. On
 * every execute it takes each bot that is jogging, has a movement component and carries the fast
 * automatic walk flag. For each global clock and rally counter entity, it creates an input stamped
 * with the current tick, the bot's player id, the movement target and the rally number.
 */
using Entitas;
using Pitaya.Models;
using UnityEngine;

public class BotPreMoveOnAutomaticWalkSystem : IExecuteSystem
{
    private InputContext _inputContext;

    readonly IGroup<GameEntity> _joggingGroup;

    readonly IGroup<GameEntity> _globalClockGroup;

    readonly IGroup<GameStateEntity> _rallyGroup;

    readonly IGroup<GameStateEntity> _rallyBeginGroup;

    public BotPreMoveOnAutomaticWalkSystem(GameContext gameContext, InputContext inputContext, GameStateContext gameStateContext)
    {
        _inputContext = inputContext;

        _joggingGroup = gameContext.GetGroup(
            GameMatcher.AllOf(
                GameMatcher.Bot,
                GameMatcher.Jogging,
                GameMatcher.Movement,
                GameMatcher.BotFastAutomaticWalk));

        _globalClockGroup = gameContext.GetGroup(
            GameMatcher.AllOf(
                GameMatcher.Clock,
                GameMatcher.GlobalClock));

        _rallyGroup = gameStateContext.GetGroup(GameStateMatcher.RallyCounter);

        _rallyBeginGroup = gameStateContext.GetGroup(
            GameStateMatcher.AllOf(
                GameStateMatcher.RetryServe,
                GameStateMatcher.StartRally));
    }

    public void Execute()
    {
        foreach (var joggerEntity in _joggingGroup)
        {
            foreach (var globalClockEntity in _globalClockGroup)
            {
                foreach (var rallyEntity in _rallyGroup)
                {
                    // Nothing checks the tick or looks for duplicates, so a bot that stays in the
                    // group gets a fresh input on every execute.
                    var preMoveInputEntity = _inputContext.CreateEntity();
                    preMoveInputEntity.AddPreMoveInput(globalClockEntity.clock.Tick, joggerEntity.player.Id, joggerEntity.movement.TargetPosition, rallyEntity.rallyCounter.Rally);
                }
            }
        }
    }
}
