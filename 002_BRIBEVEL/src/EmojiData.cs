/*
 * Asset pairing an emoji id with the asset name its sprite texture has in the bundle.
 */
using UnityEngine;

public class EmojiData : ScriptableObject
{
    public string EmojiId { get => emojiId; }
    public string EmojiSpriteId { get => emojiSpriteId; }

    [SerializeField]
    private string emojiId;
    [SerializeField]
    private string emojiSpriteId;
}
