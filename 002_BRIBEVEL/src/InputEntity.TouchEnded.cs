public sealed partial class InputEntity : Entitas.Entity {

    /// <summary>
    /// Throws when absent; check hasTouchEnded first.
    /// </summary>
    public TouchEndedComponent touchEnded { get { return (TouchEndedComponent)GetComponent(InputComponentsLookup.TouchEnded); } }
    public bool hasTouchEnded { get { return HasComponent(InputComponentsLookup.TouchEnded); } }

    /// <summary>
    /// Sets position, start position and delta time before AddComponent, so add-event handlers see
    /// all three; values are stored as passed, with no check that delta time is positive. A second
    /// add fails.
    /// </summary>
    public void AddTouchEnded(UnityEngine.Vector2 newPosition, UnityEngine.Vector2 newStartPosition, float newDeltaTime) {
        var index = InputComponentsLookup.TouchEnded;
        var component = CreateComponent<TouchEndedComponent>(index);
        component.Position = newPosition;
        component.StartPosition = newStartPosition;
        component.DeltaTime = newDeltaTime;
        AddComponent(index, component);
    }

    /// <summary>
    /// Attaches or swaps in one call; the old instance goes back to the pool, so keep no references
    /// to it.
    /// </summary>
    public void ReplaceTouchEnded(UnityEngine.Vector2 newPosition, UnityEngine.Vector2 newStartPosition, float newDeltaTime) {
        var index = InputComponentsLookup.TouchEnded;
        var component = CreateComponent<TouchEndedComponent>(index);
        component.Position = newPosition;
        component.StartPosition = newStartPosition;
        component.DeltaTime = newDeltaTime;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Fails when no TouchEnded is attached.
    /// </summary>
    public void RemoveTouchEnded() {
        RemoveComponent(InputComponentsLookup.TouchEnded);
    }
}
