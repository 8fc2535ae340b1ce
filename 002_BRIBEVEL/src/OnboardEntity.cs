/// <summary>
/// Serves as the entity type for the Onboard context and adds nothing to the Entitas base entity.
/// </summary>
public sealed class OnboardEntity : Entitas.Entity {
}
