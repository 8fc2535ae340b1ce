/*
 * Each frame, sends every emoji entity to every gameplay view controller and logs it. An emoji
 * whose id contains "bubble" anywhere (case-sensitive) is shown as speech, and any other emoji is
 * shown as a plain emoji.
 */
using Entitas;

public class EmojiVisualSystem : IExecuteSystem
{
  IGroup<GameEntity> _emojiGroup;
  
  readonly IGroup<GameEntity> _visualGroup;

  public EmojiVisualSystem(GameContext gameContext)
  {
    _emojiGroup = gameContext.GetGroup(GameMatcher.Emoji);
    _visualGroup = gameContext.GetGroup(GameMatcher.GameplayViewController);
  }

  public void Execute()
  {
    foreach (var visual in _visualGroup)
    {
      // GetEntities gives a snapshot array. Nothing here removes the Emoji component, so an entity
      // is shown again on every frame while it stays in the group.
      foreach (var emojiE in _emojiGroup.GetEntities())
      {
        var viewController = visual.gameplayViewController.View;
        
        var emojiComponent = emojiE.emoji;
        
        if (emojiE.emoji.EmojiId.Contains("bubble"))
        {
          viewController.ShowSpeech(emojiE.player.Id, emojiComponent.EmojiId);
        }
        else
        {
          viewController.ShowEmoji(emojiE.player.Id, emojiComponent.EmojiId);
        }
        
        Logger.Log("Client displaying emoji for player " + emojiE.player.Id + ": " + emojiComponent.EmojiId);
      }
    }
  }
}
