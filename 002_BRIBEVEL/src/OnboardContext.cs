/// <summary>
/// Creates the Onboard entity context with zero component slots, creation indices starting at 0,
/// and a SafeAERC retain counter for each entity.
/// </summary>
public sealed class OnboardContext : Entitas.Context<OnboardEntity> {

    public OnboardContext() : base(OnboardComponentsLookup.TotalComponents, 0, new Entitas.ContextInfo("Onboard", OnboardComponentsLookup.componentNames, OnboardComponentsLookup.componentTypes), (entity) => new Entitas.SafeAERC(entity)) {
    }
}
