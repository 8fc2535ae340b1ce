/// <summary>
/// Tags a component as belonging to the context named "Input" by passing that name to the base
/// ContextAttribute.
/// </summary>
public sealed class InputAttribute : Entitas.CodeGeneration.Attributes.ContextAttribute {

    public InputAttribute() : base("Input") {
    }
}
