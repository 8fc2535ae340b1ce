/*
 * Turns expired short-lived message requests into on-screen views. For each message factory and
 * each request carrying Expired, it first tears down every running message view, then asks the
 * factory for a new one. Each new view is tracked by an entity with a Timer of the view's
 * AnimationTime and the destroy-when-expired flag. Requests are shown only once Expired, and the
 * cleanup system destroys Expired requests, so this system must run before cleanup in the same
 * frame or the request is never shown.
 */
using Entitas;

public class GameplayShortLivedMessageShowSystem : IExecuteSystem
{
    GameContext _gameContext;
    
    IGroup<GameEntity> _shortLivedMessageVisualGroup;
    IGroup<GameEntity> _shortLivedMessageRequestGroup;
    IGroup<GameEntity> _runningShortLivedMessagesGroup;

  public GameplayShortLivedMessageShowSystem(GameContext gameContext)
  {
    _gameContext = gameContext;

    _shortLivedMessageVisualGroup = gameContext.
      GetGroup(GameMatcher.AllOf(GameMatcher.GameplayShortLivedMessageFactory));

    _shortLivedMessageRequestGroup = gameContext.
      GetGroup(GameMatcher.AllOf(GameMatcher.GameplayShortLivedMessageRequest, GameMatcher.Expired));
    
    _runningShortLivedMessagesGroup = gameContext.
      GetGroup(GameMatcher.AllOf(GameMatcher.GameplayShortLivedMessageView, GameMatcher.Timer).NoneOf(GameMatcher.Expired));
  }

  public void Execute()
  {
    foreach (var visual in _shortLivedMessageVisualGroup)
    {
      foreach (var request in _shortLivedMessageRequestGroup)
      {
        // Each request clears whatever is showing first, so only the latest message stays visible.
        DeleteRunningMessages();
        
        RequestNewMessage(request, visual);
      }
    }
  }

  void DeleteRunningMessages()
  {
    foreach (var e in _runningShortLivedMessagesGroup)
    {
      e.gameplayShortLivedMessageView.ViewController.DestroyView();
      // The view is destroyed at once. Setting the timer to 0 lets its tracking entity expire as
      // well.
      e.timer.Time = 0;
    }
  }

  // This will actually show the new message
  async void RequestNewMessage(GameEntity requestEntity, GameEntity visualEntity)
  {
    // Request to Factory a new Message
    var message = requestEntity.gameplayShortLivedMessageRequest.Message;
    
    
    // The factory returns a view controller whose AnimationTime decides how long the tracking
    // entity lives.
    IGameplayShortLivedMessageViewController viewController = visualEntity.gameplayShortLivedMessageFactory.Interface.ShowShortLivedMessage(message);

    // Create an Entity to Self Destroy after Timer
    var timerEntity = _gameContext.CreateEntity();
    timerEntity.AddGameplayShortLivedMessageView(viewController);
    timerEntity.AddTimer(viewController.AnimationTime);
    timerEntity.isDestroyWhenExpired = true;
  }
}
