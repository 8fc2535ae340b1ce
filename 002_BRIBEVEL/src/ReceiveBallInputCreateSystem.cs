/*
 * Queues a receive-ball input for the next tick for local, unlocked players with a clock, while an
 * in-game ball with an owner has no stroke contact yet.
 */
using Entitas;
using UnityEngine;

public class ReceiveBallInputCreateSystem : IExecuteSystem
{
    private readonly InputContext _inputContext;

    private readonly IGroup<GameEntity> _playerGroup;
    private readonly IGroup<GameEntity> _strokerGroup;
    private readonly IGroup<GameEntity> _ballGroup;

    public ReceiveBallInputCreateSystem(GameContext gameContext, InputContext inputContext)
    {
        _inputContext = inputContext;

        _playerGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Player, GameMatcher.Local, GameMatcher.Clock).NoneOf(GameMatcher.LockedMovement));
        _ballGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball, GameMatcher.Owner, GameMatcher.InGame).NoneOf(GameMatcher.StrokeContact));
    }

    public void Execute()
    {
        foreach(GameEntity ball in _ballGroup)
        {
            foreach(GameEntity player in _playerGroup)
            {
                // The ball's owner is skipped. Any other qualifying player gets at most one
                // pending receive input, because an existing one found through the index blocks a
                // new one.
                if(ball.owner.Id != player.player.Id)
                {
                    if(_inputContext.GetEntitiesWithReceiveBallInput(player.player.Id).Count == 0)
                    {
                        _inputContext.CreateEntity().AddReceiveBallInput(player.clock.Tick+1, player.player.Id);
                    }
                }
            }
        }
    }
}
