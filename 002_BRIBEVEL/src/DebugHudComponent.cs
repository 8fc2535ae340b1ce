/*
 * Game component holding a DebugHUDView.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game] public class DebugHudComponent : IComponent {
    public DebugHUDView View;
}
