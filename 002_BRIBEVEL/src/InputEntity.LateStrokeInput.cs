public sealed partial class InputEntity : Entitas.Entity {

    /// <summary>
    /// Throws when absent; guard with hasLateStrokeInput.
    /// </summary>
    public LateStrokeInputComponent lateStrokeInput { get { return (LateStrokeInputComponent)GetComponent(InputComponentsLookup.LateStrokeInput); } }
    public bool hasLateStrokeInput { get { return HasComponent(InputComponentsLookup.LateStrokeInput); } }

    /// <summary>
    /// Holds only an owner id, with no simulation tick, unlike StrokeInput; fails if one is already
    /// attached.
    /// </summary>
    public void AddLateStrokeInput(int newOwnerId) {
        var index = InputComponentsLookup.LateStrokeInput;
        var component = CreateComponent<LateStrokeInputComponent>(index);
        component.OwnerId = newOwnerId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Attaches or overwrites; the replaced instance is recycled into the pool.
    /// </summary>
    public void ReplaceLateStrokeInput(int newOwnerId) {
        var index = InputComponentsLookup.LateStrokeInput;
        var component = CreateComponent<LateStrokeInputComponent>(index);
        component.OwnerId = newOwnerId;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Fails when no LateStrokeInput is attached; the removed instance is pooled for reuse.
    /// </summary>
    public void RemoveLateStrokeInput() {
        RemoveComponent(InputComponentsLookup.LateStrokeInput);
    }
}
