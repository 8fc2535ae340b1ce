/// <summary>
/// Tags a component as belonging to the context named "Onboard" through the base ContextAttribute.
/// </summary>
public sealed class OnboardAttribute : Entitas.CodeGeneration.Attributes.ContextAttribute {

    public OnboardAttribute() : base("Onboard") {
    }
}
