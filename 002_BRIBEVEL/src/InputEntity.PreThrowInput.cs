public sealed partial class InputEntity : Entitas.Entity {

    /// <summary>
    /// Throws when absent; guard with hasPreThrowInput.
    /// </summary>
    public PreThrowInputComponent preThrowInput { get { return (PreThrowInputComponent)GetComponent(InputComponentsLookup.PreThrowInput); } }
    public bool hasPreThrowInput { get { return HasComponent(InputComponentsLookup.PreThrowInput); } }

    /// <summary>
    /// Separate index from ThrowInput, so both can exist on one entity; tick and owner are set
    /// before AddComponent, and a duplicate add fails.
    /// </summary>
    public void AddPreThrowInput(int newSimulationTick, int newOwnerId) {
        var index = InputComponentsLookup.PreThrowInput;
        var component = CreateComponent<PreThrowInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Attaches or overwrites; any previous instance goes back to the pool, so keep no references
    /// to it.
    /// </summary>
    public void ReplacePreThrowInput(int newSimulationTick, int newOwnerId) {
        var index = InputComponentsLookup.PreThrowInput;
        var component = CreateComponent<PreThrowInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Fails when no PreThrowInput is attached.
    /// </summary>
    public void RemovePreThrowInput() {
        RemoveComponent(InputComponentsLookup.PreThrowInput);
    }
}
