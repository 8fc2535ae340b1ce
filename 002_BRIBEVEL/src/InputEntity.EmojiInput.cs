public sealed partial class InputEntity : Entitas.Entity {

    /// <summary>
    /// Throws when no EmojiInput is attached; guard with hasEmojiInput.
    /// </summary>
    public EmojiInputComponent emojiInput { get { return (EmojiInputComponent)GetComponent(InputComponentsLookup.EmojiInput); } }
    public bool hasEmojiInput { get { return HasComponent(InputComponentsLookup.EmojiInput); } }

    /// <summary>
    /// Takes a pooled or new instance from CreateComponent and sets all three fields before
    /// attaching, so add-event handlers never see a half-filled component.
    /// </summary>
    public void AddEmojiInput(int newSimulationTick, int newOwnerId, string newEmojiId) {
        var index = InputComponentsLookup.EmojiInput;
        var component = CreateComponent<EmojiInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        component.EmojiId = newEmojiId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Attaches or swaps in one call; a previously attached instance goes back to the pool, so
    /// references to it must not be kept.
    /// </summary>
    public void ReplaceEmojiInput(int newSimulationTick, int newOwnerId, string newEmojiId) {
        var index = InputComponentsLookup.EmojiInput;
        var component = CreateComponent<EmojiInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        component.EmojiId = newEmojiId;
        ReplaceComponent(index, component);
    }

    public void RemoveEmojiInput() {
        RemoveComponent(InputComponentsLookup.EmojiInput);
    }
}
