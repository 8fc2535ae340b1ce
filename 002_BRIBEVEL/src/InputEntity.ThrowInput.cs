public sealed partial class InputEntity : Entitas.Entity {

    /// <summary>
    /// Throws when absent; guard with hasThrowInput.
    /// </summary>
    public ThrowInputComponent throwInput { get { return (ThrowInputComponent)GetComponent(InputComponentsLookup.ThrowInput); } }
    public bool hasThrowInput { get { return HasComponent(InputComponentsLookup.ThrowInput); } }

    /// <summary>
    /// Sets tick and owner before AddComponent, so add-event handlers see both; a second add on the
    /// same entity fails.
    /// </summary>
    public void AddThrowInput(int newSimulationTick, int newOwnerId) {
        var index = InputComponentsLookup.ThrowInput;
        var component = CreateComponent<ThrowInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Attaches or overwrites; the previous instance is recycled into the pool, so keep no
    /// references to it.
    /// </summary>
    public void ReplaceThrowInput(int newSimulationTick, int newOwnerId) {
        var index = InputComponentsLookup.ThrowInput;
        var component = CreateComponent<ThrowInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Fails when none is attached.
    /// </summary>
    public void RemoveThrowInput() {
        RemoveComponent(InputComponentsLookup.ThrowInput);
    }
}
