public sealed partial class InputEntity : Entitas.Entity {

    /// <summary>
    /// Throws when absent; check hasForfeitInput first.
    /// </summary>
    public ForfeitInputComponent forfeitInput { get { return (ForfeitInputComponent)GetComponent(InputComponentsLookup.ForfeitInput); } }
    public bool hasForfeitInput { get { return HasComponent(InputComponentsLookup.ForfeitInput); } }

    /// <summary>
    /// Sets tick and owner on a pooled instance before AddComponent, so add-event handlers see both
    /// values; a duplicate add fails.
    /// </summary>
    public void AddForfeitInput(int newSimulationTick, int newOwnerId) {
        var index = InputComponentsLookup.ForfeitInput;
        var component = CreateComponent<ForfeitInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Valid whether or not a ForfeitInput is attached; the previous instance, if any, returns to
    /// the pool for reuse.
    /// </summary>
    public void ReplaceForfeitInput(int newSimulationTick, int newOwnerId) {
        var index = InputComponentsLookup.ForfeitInput;
        var component = CreateComponent<ForfeitInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Fails when none is attached.
    /// </summary>
    public void RemoveForfeitInput() {
        RemoveComponent(InputComponentsLookup.ForfeitInput);
    }
}
