public sealed partial class InputEntity : Entitas.Entity {

    /// <summary>
    /// Throws when absent; guard with hasPreReceiveBallInput.
    /// </summary>
    public PreReceiveBallInputComponent preReceiveBallInput { get { return (PreReceiveBallInputComponent)GetComponent(InputComponentsLookup.PreReceiveBallInput); } }
    public bool hasPreReceiveBallInput { get { return HasComponent(InputComponentsLookup.PreReceiveBallInput); } }

    /// <summary>
    /// Separate index from ReceiveBallInput, so both can coexist on one entity; tick and owner are
    /// set before AddComponent, and a second add fails.
    /// </summary>
    public void AddPreReceiveBallInput(int newSimulationTick, int newOwnerId) {
        var index = InputComponentsLookup.PreReceiveBallInput;
        var component = CreateComponent<PreReceiveBallInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Attaches or overwrites; any previous instance returns to the pool, so references to it must
    /// not be kept.
    /// </summary>
    public void ReplacePreReceiveBallInput(int newSimulationTick, int newOwnerId) {
        var index = InputComponentsLookup.PreReceiveBallInput;
        var component = CreateComponent<PreReceiveBallInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Fails when no PreReceiveBallInput is attached.
    /// </summary>
    public void RemovePreReceiveBallInput() {
        RemoveComponent(InputComponentsLookup.PreReceiveBallInput);
    }
}
