public sealed partial class InputEntity : Entitas.Entity {

    /// <summary>
    /// Throws when absent; check hasPreTimeToOpponentStrikeInput first.
    /// </summary>
    public PreTimeToOpponentStrikeInputComponent preTimeToOpponentStrikeInput { get { return (PreTimeToOpponentStrikeInputComponent)GetComponent(InputComponentsLookup.PreTimeToOpponentStrikeInput); } }
    public bool hasPreTimeToOpponentStrikeInput { get { return HasComponent(InputComponentsLookup.PreTimeToOpponentStrikeInput); } }

    /// <summary>
    /// Stores tick, owner and the float Value as given, with no range check; separate index from
    /// TimeToOpponentStrikeInput, so both can be attached at once. A second add fails.
    /// </summary>
    public void AddPreTimeToOpponentStrikeInput(int newSimulationTick, int newOwnerId, float newValue) {
        var index = InputComponentsLookup.PreTimeToOpponentStrikeInput;
        var component = CreateComponent<PreTimeToOpponentStrikeInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        component.Value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Attaches or swaps in one call; the earlier instance returns to the pool, so keep no
    /// references to it.
    /// </summary>
    public void ReplacePreTimeToOpponentStrikeInput(int newSimulationTick, int newOwnerId, float newValue) {
        var index = InputComponentsLookup.PreTimeToOpponentStrikeInput;
        var component = CreateComponent<PreTimeToOpponentStrikeInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        component.Value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Fails when none is attached; the removed instance is pooled.
    /// </summary>
    public void RemovePreTimeToOpponentStrikeInput() {
        RemoveComponent(InputComponentsLookup.PreTimeToOpponentStrikeInput);
    }
}
