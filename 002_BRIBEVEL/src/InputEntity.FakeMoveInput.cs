public sealed partial class InputEntity : Entitas.Entity {

    /// <summary>
    /// Throws when absent; check hasFakeMoveInput before reading.
    /// </summary>
    public FakeMoveInputComponent fakeMoveInput { get { return (FakeMoveInputComponent)GetComponent(InputComponentsLookup.FakeMoveInput); } }
    public bool hasFakeMoveInput { get { return HasComponent(InputComponentsLookup.FakeMoveInput); } }

    /// <summary>
    /// Carries only owner and position, with no simulation tick or rally, unlike MoveInput; adding
    /// a second time on the same entity fails.
    /// </summary>
    public void AddFakeMoveInput(int newOwnerId, UnityEngine.Vector3 newPosition) {
        var index = InputComponentsLookup.FakeMoveInput;
        var component = CreateComponent<FakeMoveInputComponent>(index);
        component.OwnerId = newOwnerId;
        component.Position = newPosition;
        AddComponent(index, component);
    }

    /// <summary>
    /// Use this to update an existing FakeMoveInput; the old instance is returned to the pool.
    /// </summary>
    public void ReplaceFakeMoveInput(int newOwnerId, UnityEngine.Vector3 newPosition) {
        var index = InputComponentsLookup.FakeMoveInput;
        var component = CreateComponent<FakeMoveInputComponent>(index);
        component.OwnerId = newOwnerId;
        component.Position = newPosition;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Fails if none is attached.
    /// </summary>
    public void RemoveFakeMoveInput() {
        RemoveComponent(InputComponentsLookup.FakeMoveInput);
    }
}
