/// <summary>
/// Entity access to an emoji component: a show flag and an emoji id.
/// </summary>
public interface IEmojiEntity {
	EmojiComponent emoji { get; }
	bool hasEmoji { get; }

	void AddEmoji(bool newShowEmoji, string newEmojiId);
	void ReplaceEmoji(bool newShowEmoji, string newEmojiId);
	void RemoveEmoji();
}
