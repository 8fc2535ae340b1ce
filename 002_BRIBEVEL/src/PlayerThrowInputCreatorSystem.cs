/*
 * Queues a throw for the player's next tick when a touch begins. The player must be local, marked
 * Server and have a clock, and must be neither Serving nor Stroker.
 */
using Entitas;
using UnityEngine;

public class PlayerThrowInputCreatorSystem : IExecuteSystem
{
    private readonly InputContext _inputContext;

    private readonly IGroup<GameEntity> _playerGroup;
    private readonly IGroup<InputEntity> _touchBeganGroup;

    public PlayerThrowInputCreatorSystem(GameContext gameContext, InputContext inputContext)
    {
        _inputContext = inputContext;

        _playerGroup = gameContext.GetGroup(GameMatcher.AllOf(
            GameMatcher.Player, 
            GameMatcher.Clock, 
            GameMatcher.LocalPlayer,
            GameMatcher.Server).NoneOf(GameMatcher.Serving, GameMatcher.Stroker));

        _touchBeganGroup = inputContext.GetGroup(InputMatcher.TouchBegan);
    }

    public void Execute()
    {
        foreach(InputEntity toughBegan in _touchBeganGroup)
        {
            foreach(GameEntity player in _playerGroup.GetEntities())
            {
                // The index lookup sees throw inputs created earlier in this same Execute. Several
                // touch-began entities in one frame therefore still yield at most one throw per
                // player.
                if(_inputContext.GetEntitiesWithThrowInput(player.player.Id).Count == 0)
                {
                    Logger.Log("Add automatic throw input at tick: "+player.clock.Tick+" + 1");
                    _inputContext.CreateEntity().AddThrowInput(player.clock.Tick+1, player.player.Id);
                }
            }
        }
    }
}
