public sealed partial class InputEntity : Entitas.Entity {

    /// <summary>
    /// Throws when absent; check hasStrokeInput first.
    /// </summary>
    public StrokeInputComponent strokeInput { get { return (StrokeInputComponent)GetComponent(InputComponentsLookup.StrokeInput); } }
    public bool hasStrokeInput { get { return HasComponent(InputComponentsLookup.StrokeInput); } }

    /// <summary>
    /// Copies tick, owner, initial velocity, target, swipe speed, direction and length onto a
    /// pooled instance before AddComponent, so add-event handlers see the whole stroke; the vectors
    /// and floats are stored as given, without normalising or clamping. Fails if a StrokeInput is
    /// already attached.
    /// </summary>
    public void AddStrokeInput(int newSimulationTick, int newOwnerId, UnityEngine.Vector3 newInitialVelocity, UnityEngine.Vector3 newTargetPosition, float newSwipeNormalizedSpeed, UnityEngine.Vector3 newSwipeDirection, float newSwipeLength) {
        var index = InputComponentsLookup.StrokeInput;
        var component = CreateComponent<StrokeInputComponent>(index);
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
    /// Takes the same seven values as AddStrokeInput but also works when a StrokeInput is already
    /// attached; the old instance goes back to the pool, so references to it must not be kept.
    /// </summary>
    public void ReplaceStrokeInput(int newSimulationTick, int newOwnerId, UnityEngine.Vector3 newInitialVelocity, UnityEngine.Vector3 newTargetPosition, float newSwipeNormalizedSpeed, UnityEngine.Vector3 newSwipeDirection, float newSwipeLength) {
        var index = InputComponentsLookup.StrokeInput;
        var component = CreateComponent<StrokeInputComponent>(index);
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
    public void RemoveStrokeInput() {
        RemoveComponent(InputComponentsLookup.StrokeInput);
    }
}
