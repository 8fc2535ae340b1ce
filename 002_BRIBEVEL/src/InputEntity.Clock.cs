public sealed partial class InputEntity : Entitas.Entity {

    /// <summary>
    /// Casts the component stored at the Clock index; when none is attached Entitas throws, so test
    /// hasClock first.
    /// </summary>
    public ClockComponent clock { get { return (ClockComponent)GetComponent(InputComponentsLookup.Clock); } }
    public bool hasClock { get { return HasComponent(InputComponentsLookup.Clock); } }

    public void AddClock(int newTick) {
        var index = InputComponentsLookup.Clock;
        var component = CreateComponent<ClockComponent>(index);
        component.Tick = newTick;
        AddComponent(index, component);
    }

    /// <summary>
    /// Works whether or not a Clock is already attached, unlike AddClock, which fails on a second
    /// add.
    /// </summary>
    public void ReplaceClock(int newTick) {
        var index = InputComponentsLookup.Clock;
        var component = CreateComponent<ClockComponent>(index);
        component.Tick = newTick;
        ReplaceComponent(index, component);
    }

    public void RemoveClock() {
        RemoveComponent(InputComponentsLookup.Clock);
    }
}
