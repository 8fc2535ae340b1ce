public sealed partial class InputEntity : Entitas.Entity {

    /// <summary>
    /// Throws when absent; check hasPreIdentityInput first.
    /// </summary>
    public PreIdentityInputComponent preIdentityInput { get { return (PreIdentityInputComponent)GetComponent(InputComponentsLookup.PreIdentityInput); } }
    public bool hasPreIdentityInput { get { return HasComponent(InputComponentsLookup.PreIdentityInput); } }

    /// <summary>
    /// Sets tick and owner before AddComponent, so add-event handlers see both; fails if one is
    /// already attached.
    /// </summary>
    public void AddPreIdentityInput(int newSimulationTick, int newOwnerId) {
        var index = InputComponentsLookup.PreIdentityInput;
        var component = CreateComponent<PreIdentityInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Attaches or overwrites; the previous instance, if any, is returned to the pool for reuse.
    /// </summary>
    public void ReplacePreIdentityInput(int newSimulationTick, int newOwnerId) {
        var index = InputComponentsLookup.PreIdentityInput;
        var component = CreateComponent<PreIdentityInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Fails when no PreIdentityInput is attached; the removed instance goes to the pool.
    /// </summary>
    public void RemovePreIdentityInput() {
        RemoveComponent(InputComponentsLookup.PreIdentityInput);
    }
}
