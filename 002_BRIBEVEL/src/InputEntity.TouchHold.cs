public sealed partial class InputEntity : Entitas.Entity {

    /// <summary>
    /// Throws when absent; guard with hasTouchHold.
    /// </summary>
    public TouchHoldComponent touchHold { get { return (TouchHoldComponent)GetComponent(InputComponentsLookup.TouchHold); } }
    public bool hasTouchHold { get { return HasComponent(InputComponentsLookup.TouchHold); } }

    /// <summary>
    /// Same three fields as TouchMoved and TouchEnded under its own index; all are set before
    /// AddComponent, values are stored as given, and a second add on the same entity fails.
    /// </summary>
    public void AddTouchHold(UnityEngine.Vector2 newPosition, UnityEngine.Vector2 newStartPosition, float newDeltaTime) {
        var index = InputComponentsLookup.TouchHold;
        var component = CreateComponent<TouchHoldComponent>(index);
        component.Position = newPosition;
        component.StartPosition = newStartPosition;
        component.DeltaTime = newDeltaTime;
        AddComponent(index, component);
    }

    /// <summary>
    /// Attaches or overwrites; the previous instance is returned to the pool for reuse.
    /// </summary>
    public void ReplaceTouchHold(UnityEngine.Vector2 newPosition, UnityEngine.Vector2 newStartPosition, float newDeltaTime) {
        var index = InputComponentsLookup.TouchHold;
        var component = CreateComponent<TouchHoldComponent>(index);
        component.Position = newPosition;
        component.StartPosition = newStartPosition;
        component.DeltaTime = newDeltaTime;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Fails when none is attached.
    /// </summary>
    public void RemoveTouchHold() {
        RemoveComponent(InputComponentsLookup.TouchHold);
    }
}
