public sealed partial class InputEntity : Entitas.Entity {

    /// <summary>
    /// Throws when absent; check hasPreStrokeInput first.
    /// </summary>
    public PreStrokeInputComponent preStrokeInput { get { return (PreStrokeInputComponent)GetComponent(InputComponentsLookup.PreStrokeInput); } }
    public bool hasPreStrokeInput { get { return HasComponent(InputComponentsLookup.PreStrokeInput); } }

    /// <summary>
    /// Copies all seven values onto a pooled or fresh instance before AddComponent, so add-event
    /// handlers see a complete stroke; values are stored as given, with no normalising of
    /// SwipeDirection and no range check on SwipeNormalizedSpeed. A second add on the same entity
    /// fails.
    /// </summary>
    public void AddPreStrokeInput(int newSimulationTick, int newOwnerId, UnityEngine.Vector3 newInitialVelocity, UnityEngine.Vector3 newTargetPosition, float newSwipeNormalizedSpeed, UnityEngine.Vector3 newSwipeDirection, float newSwipeLength) {
        var index = InputComponentsLookup.PreStrokeInput;
        var component = CreateComponent<PreStrokeInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        component.InitialVelocity = newInitialVelocity;
        component.TargetPosition = newTargetPosition;
        component.SwipeNormalizedSpeed = newSwipeNormalizedSpeed;
        component.SwipeDirection = newSwipeDirection;
        component.SwipeLength = newSwipeLength;
        AddComponent(index, component);
    }

    /// <summary>
    /// Same seven fields as StrokeInput but under a separate index, so both can sit on one entity;
    /// this attaches or swaps in one call, and the old instance returns to the pool.
    /// </summary>
    public void ReplacePreStrokeInput(int newSimulationTick, int newOwnerId, UnityEngine.Vector3 newInitialVelocity, UnityEngine.Vector3 newTargetPosition, float newSwipeNormalizedSpeed, UnityEngine.Vector3 newSwipeDirection, float newSwipeLength) {
        var index = InputComponentsLookup.PreStrokeInput;
        var component = CreateComponent<PreStrokeInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        component.InitialVelocity = newInitialVelocity;
        component.TargetPosition = newTargetPosition;
        component.SwipeNormalizedSpeed = newSwipeNormalizedSpeed;
        component.SwipeDirection = newSwipeDirection;
        component.SwipeLength = newSwipeLength;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Fails when none is attached.
    /// </summary>
    public void RemovePreStrokeInput() {
        RemoveComponent(InputComponentsLookup.PreStrokeInput);
    }
}
