public sealed partial class InputEntity : Entitas.Entity {

    /// <summary>
    /// Throws when absent; check hasReceiveBallInput first.
    /// </summary>
    public ReceiveBallInputComponent receiveBallInput { get { return (ReceiveBallInputComponent)GetComponent(InputComponentsLookup.ReceiveBallInput); } }
    public bool hasReceiveBallInput { get { return HasComponent(InputComponentsLookup.ReceiveBallInput); } }

    /// <summary>
    /// Sets tick and owner on a pooled or new instance before AddComponent, so add-event handlers
    /// see both; fails if one is already attached.
    /// </summary>
    public void AddReceiveBallInput(int newSimulationTick, int newOwnerId) {
        var index = InputComponentsLookup.ReceiveBallInput;
        var component = CreateComponent<ReceiveBallInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Attaches or overwrites; the previous instance, if any, returns to the pool.
    /// </summary>
    public void ReplaceReceiveBallInput(int newSimulationTick, int newOwnerId) {
        var index = InputComponentsLookup.ReceiveBallInput;
        var component = CreateComponent<ReceiveBallInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Fails when no ReceiveBallInput is attached.
    /// </summary>
    public void RemoveReceiveBallInput() {
        RemoveComponent(InputComponentsLookup.ReceiveBallInput);
    }
}
