/*
 * Each tick clears every player's emoji, then sets it again from any emoji input carrying that
 * player's id. An emoji therefore shows only while such an input exists, and with several inputs
 * the last one iterated wins.
 */
using Entitas;
using UnityEngine;

public class EmojiSystem : IExecuteSystem
{
    private readonly InputContext _inputContext;

    private readonly IGroup<GameEntity> _playerGroup;

    public EmojiSystem(GameContext gameContext, InputContext inputContext)
    {
        _inputContext = inputContext;

        _playerGroup = gameContext.GetGroup(GameMatcher.Player);
    }

    public void Execute()
    {
        foreach (GameEntity player in _playerGroup)
        {
            if (player.hasEmoji)
            {
                player.RemoveEmoji();
            }

            foreach (InputEntity emojiEntity in _inputContext.GetEntitiesWithEmojiInput(player.player.Id))
            {
                player.ReplaceEmoji(true, emojiEntity.emojiInput.EmojiId);
            }
        }
    }
}
