/*
 * Holds one float named InitialTick; the class carries no context attribute.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

public class ServeIdleComponent : IComponent {
    public float InitialTick;
}
