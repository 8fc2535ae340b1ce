public sealed partial class InputEntity : Entitas.Entity {

    /// <summary>
    /// Throws when absent; guard with hasPreForfeitInput.
    /// </summary>
    public PreForfeitInputComponent preForfeitInput { get { return (PreForfeitInputComponent)GetComponent(InputComponentsLookup.PreForfeitInput); } }
    public bool hasPreForfeitInput { get { return HasComponent(InputComponentsLookup.PreForfeitInput); } }

    /// <summary>
    /// Has its own index, distinct from ForfeitInput, so both can sit on one entity; tick and owner
    /// are set before AddComponent, and a second add fails.
    /// </summary>
    public void AddPreForfeitInput(int newSimulationTick, int newOwnerId) {
        var index = InputComponentsLookup.PreForfeitInput;
        var component = CreateComponent<PreForfeitInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Valid with or without an existing PreForfeitInput; the old instance is recycled into the
    /// pool.
    /// </summary>
    public void ReplacePreForfeitInput(int newSimulationTick, int newOwnerId) {
        var index = InputComponentsLookup.PreForfeitInput;
        var component = CreateComponent<PreForfeitInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Fails when none is attached.
    /// </summary>
    public void RemovePreForfeitInput() {
        RemoveComponent(InputComponentsLookup.PreForfeitInput);
    }
}
