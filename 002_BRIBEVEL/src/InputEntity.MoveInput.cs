public sealed partial class InputEntity : Entitas.Entity {

    /// <summary>
    /// Throws when absent; check hasMoveInput first.
    /// </summary>
    public MoveInputComponent moveInput { get { return (MoveInputComponent)GetComponent(InputComponentsLookup.MoveInput); } }
    public bool hasMoveInput { get { return HasComponent(InputComponentsLookup.MoveInput); } }

    /// <summary>
    /// Sets tick, owner, position and rally on a pooled instance, all before AddComponent so
    /// add-event handlers see the full input; a second add on the same entity fails.
    /// </summary>
    public void AddMoveInput(int newSimulationTick, int newOwnerId, UnityEngine.Vector3 newPosition, int newRally) {
        var index = InputComponentsLookup.MoveInput;
        var component = CreateComponent<MoveInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        component.Position = newPosition;
        component.Rally = newRally;
        AddComponent(index, component);
    }

    /// <summary>
    /// Use for an entity that may already hold a MoveInput; the earlier instance goes back to the
    /// pool.
    /// </summary>
    public void ReplaceMoveInput(int newSimulationTick, int newOwnerId, UnityEngine.Vector3 newPosition, int newRally) {
        var index = InputComponentsLookup.MoveInput;
        var component = CreateComponent<MoveInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        component.Position = newPosition;
        component.Rally = newRally;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Fails when none is attached.
    /// </summary>
    public void RemoveMoveInput() {
        RemoveComponent(InputComponentsLookup.MoveInput);
    }
}
