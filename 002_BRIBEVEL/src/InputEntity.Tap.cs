public sealed partial class InputEntity : Entitas.Entity {

    /// <summary>
    /// Throws when absent; check hasTap first.
    /// </summary>
    public TapComponent tap { get { return (TapComponent)GetComponent(InputComponentsLookup.Tap); } }
    public bool hasTap { get { return HasComponent(InputComponentsLookup.Tap); } }

    /// <summary>
    /// Stores a three-dimensional position, unlike the touch components, which hold Vector2; fails
    /// if a Tap is already attached.
    /// </summary>
    public void AddTap(UnityEngine.Vector3 newPosition) {
        var index = InputComponentsLookup.Tap;
        var component = CreateComponent<TapComponent>(index);
        component.Position = newPosition;
        AddComponent(index, component);
    }

    /// <summary>
    /// Attaches or overwrites; any previous instance returns to the pool.
    /// </summary>
    public void ReplaceTap(UnityEngine.Vector3 newPosition) {
        var index = InputComponentsLookup.Tap;
        var component = CreateComponent<TapComponent>(index);
        component.Position = newPosition;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Fails when no Tap is attached.
    /// </summary>
    public void RemoveTap() {
        RemoveComponent(InputComponentsLookup.Tap);
    }
}
