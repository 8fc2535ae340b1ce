/*
 * Destroys each short-lived message request entity that carries Expired. It loops over a snapshot
 * array from GetEntities, so destroying entities does not disturb the loop.
 */
using Entitas;

public class GameplayShortLivedMessageRequestCleanupSystem : IExecuteSystem
{
  IGroup<GameEntity> _shortLivedMessageRequestGroup;

  public GameplayShortLivedMessageRequestCleanupSystem(GameContext gameContext)
  {
    _shortLivedMessageRequestGroup = 
      gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.GameplayShortLivedMessageRequest, GameMatcher.Expired));
  }
  
  public void Execute()
  {
    foreach (var e in _shortLivedMessageRequestGroup.GetEntities())
    {
      e.Destroy();
    }
  }
}
