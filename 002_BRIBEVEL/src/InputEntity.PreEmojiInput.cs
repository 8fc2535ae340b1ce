public sealed partial class InputEntity : Entitas.Entity {

    /// <summary>
    /// Throws when absent; check hasPreEmojiInput first.
    /// </summary>
    public PreEmojiInputComponent preEmojiInput { get { return (PreEmojiInputComponent)GetComponent(InputComponentsLookup.PreEmojiInput); } }
    public bool hasPreEmojiInput { get { return HasComponent(InputComponentsLookup.PreEmojiInput); } }

    /// <summary>
    /// Same three fields as EmojiInput but under a separate component index, so one entity can hold
    /// both at once without one overwriting the other; a duplicate add fails.
    /// </summary>
    public void AddPreEmojiInput(int newSimulationTick, int newOwnerId, string newEmojiId) {
        var index = InputComponentsLookup.PreEmojiInput;
        var component = CreateComponent<PreEmojiInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        component.EmojiId = newEmojiId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Attaches or swaps in one call; the previous instance returns to the pool, so keep no
    /// references to it.
    /// </summary>
    public void ReplacePreEmojiInput(int newSimulationTick, int newOwnerId, string newEmojiId) {
        var index = InputComponentsLookup.PreEmojiInput;
        var component = CreateComponent<PreEmojiInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        component.EmojiId = newEmojiId;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Fails when no PreEmojiInput is attached.
    /// </summary>
    public void RemovePreEmojiInput() {
        RemoveComponent(InputComponentsLookup.PreEmojiInput);
    }
}
