public sealed partial class InputEntity : Entitas.Entity {

    /// <summary>
    /// Throws when absent; check hasPreMoveInput first.
    /// </summary>
    public PreMoveInputComponent preMoveInput { get { return (PreMoveInputComponent)GetComponent(InputComponentsLookup.PreMoveInput); } }
    public bool hasPreMoveInput { get { return HasComponent(InputComponentsLookup.PreMoveInput); } }

    /// <summary>
    /// Same four fields as MoveInput under a separate index, so both can exist on one entity; all
    /// fields are set before AddComponent, and a duplicate add fails.
    /// </summary>
    public void AddPreMoveInput(int newSimulationTick, int newOwnerId, UnityEngine.Vector3 newPosition, int newRally) {
        var index = InputComponentsLookup.PreMoveInput;
        var component = CreateComponent<PreMoveInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        component.Position = newPosition;
        component.Rally = newRally;
        AddComponent(index, component);
    }

    /// <summary>
    /// Attaches or swaps in one call; the earlier instance goes back to the pool, so do not keep
    /// references to it.
    /// </summary>
    public void ReplacePreMoveInput(int newSimulationTick, int newOwnerId, UnityEngine.Vector3 newPosition, int newRally) {
        var index = InputComponentsLookup.PreMoveInput;
        var component = CreateComponent<PreMoveInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        component.Position = newPosition;
        component.Rally = newRally;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Fails when none is attached.
    /// </summary>
    public void RemovePreMoveInput() {
        RemoveComponent(InputComponentsLookup.PreMoveInput);
    }
}
