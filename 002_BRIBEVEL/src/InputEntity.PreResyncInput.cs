public sealed partial class InputEntity : Entitas.Entity {

    /// <summary>
    /// Throws when absent; check hasPreResyncInput first.
    /// </summary>
    public PreResyncInputComponent preResyncInput { get { return (PreResyncInputComponent)GetComponent(InputComponentsLookup.PreResyncInput); } }
    public bool hasPreResyncInput { get { return HasComponent(InputComponentsLookup.PreResyncInput); } }

    /// <summary>
    /// Carries only an owner id, with no simulation tick; fails if one is already attached.
    /// </summary>
    public void AddPreResyncInput(int newOwnerId) {
        var index = InputComponentsLookup.PreResyncInput;
        var component = CreateComponent<PreResyncInputComponent>(index);
        component.OwnerId = newOwnerId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Attaches or overwrites; the previous instance is recycled into the pool.
    /// </summary>
    public void ReplacePreResyncInput(int newOwnerId) {
        var index = InputComponentsLookup.PreResyncInput;
        var component = CreateComponent<PreResyncInputComponent>(index);
        component.OwnerId = newOwnerId;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Fails when none is attached; the removed instance is pooled.
    /// </summary>
    public void RemovePreResyncInput() {
        RemoveComponent(InputComponentsLookup.PreResyncInput);
    }
}
