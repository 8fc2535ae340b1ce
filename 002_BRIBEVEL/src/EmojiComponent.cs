/*
 * Game and History component pairing a show flag with an emoji id string.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game, History]
public class EmojiComponent : IComponent {
    public bool ShowEmoji;
    public string EmojiId;
}
