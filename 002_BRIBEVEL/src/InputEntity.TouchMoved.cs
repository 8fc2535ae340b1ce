public sealed partial class InputEntity : Entitas.Entity {

    /// <summary>
    /// Throws when absent; check hasTouchMoved first.
    /// </summary>
    public TouchMovedComponent touchMoved { get { return (TouchMovedComponent)GetComponent(InputComponentsLookup.TouchMoved); } }
    public bool hasTouchMoved { get { return HasComponent(InputComponentsLookup.TouchMoved); } }

    /// <summary>
    /// Sets position, start position and delta time on a pooled or new instance before
    /// AddComponent, so add-event handlers see all three; fails if a TouchMoved is already
    /// attached.
    /// </summary>
    public void AddTouchMoved(UnityEngine.Vector2 newPosition, UnityEngine.Vector2 newStartPosition, float newDeltaTime) {
        var index = InputComponentsLookup.TouchMoved;
        var component = CreateComponent<TouchMovedComponent>(index);
        component.Position = newPosition;
        component.StartPosition = newStartPosition;
        component.DeltaTime = newDeltaTime;
        AddComponent(index, component);
    }

    /// <summary>
    /// Use when a TouchMoved may already be attached; the earlier instance returns to the pool, so
    /// references to it must not be kept.
    /// </summary>
    public void ReplaceTouchMoved(UnityEngine.Vector2 newPosition, UnityEngine.Vector2 newStartPosition, float newDeltaTime) {
        var index = InputComponentsLookup.TouchMoved;
        var component = CreateComponent<TouchMovedComponent>(index);
        component.Position = newPosition;
        component.StartPosition = newStartPosition;
        component.DeltaTime = newDeltaTime;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Fails when no TouchMoved is attached.
    /// </summary>
    public void RemoveTouchMoved() {
        RemoveComponent(InputComponentsLookup.TouchMoved);
    }
}
