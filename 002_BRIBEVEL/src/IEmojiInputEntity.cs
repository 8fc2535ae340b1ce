/// <summary>
/// Entity access to an emoji input: the simulation tick it belongs to, the owner id and the emoji
/// id.
/// </summary>
public interface IEmojiInputEntity {
	EmojiInputComponent emojiInput { get; }
	bool hasEmojiInput { get; }

	void AddEmojiInput(int newSimulationTick, int newOwnerId, string newEmojiId);
	void ReplaceEmojiInput(int newSimulationTick, int newOwnerId, string newEmojiId);
	void RemoveEmojiInput();
}
