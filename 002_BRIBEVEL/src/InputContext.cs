/// <summary>
/// Creates the Input entity context with 27 component slots, creation indices starting at 0, and a
/// SafeAERC retain counter for each entity.
/// </summary>
public sealed class InputContext : Entitas.Context<InputEntity> {

    public InputContext() : base(InputComponentsLookup.TotalComponents, 0, new Entitas.ContextInfo("Input", InputComponentsLookup.componentNames, InputComponentsLookup.componentTypes), (entity) => new Entitas.SafeAERC(entity)) {
    }
}
