public sealed partial class InputEntity : Entitas.Entity {

    /// <summary>
    /// Throws when absent; check hasTimeToOpponentStrikeInput first.
    /// </summary>
    public TimeToOpponentStrikeInputComponent timeToOpponentStrikeInput { get { return (TimeToOpponentStrikeInputComponent)GetComponent(InputComponentsLookup.TimeToOpponentStrikeInput); } }
    public bool hasTimeToOpponentStrikeInput { get { return HasComponent(InputComponentsLookup.TimeToOpponentStrikeInput); } }

    /// <summary>
    /// Stores tick, owner and a float Value exactly as passed, with no range check, and sets all
    /// three before AddComponent so add-event handlers see complete data; fails if one is already
    /// attached.
    /// </summary>
    public void AddTimeToOpponentStrikeInput(int newSimulationTick, int newOwnerId, float newValue) {
        var index = InputComponentsLookup.TimeToOpponentStrikeInput;
        var component = CreateComponent<TimeToOpponentStrikeInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        component.Value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Attaches or swaps in one call; the earlier instance returns to the pool, so references to it
    /// must not be kept.
    /// </summary>
    public void ReplaceTimeToOpponentStrikeInput(int newSimulationTick, int newOwnerId, float newValue) {
        var index = InputComponentsLookup.TimeToOpponentStrikeInput;
        var component = CreateComponent<TimeToOpponentStrikeInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        component.Value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Fails when none is attached; the removed instance is pooled.
    /// </summary>
    public void RemoveTimeToOpponentStrikeInput() {
        RemoveComponent(InputComponentsLookup.TimeToOpponentStrikeInput);
    }
}
