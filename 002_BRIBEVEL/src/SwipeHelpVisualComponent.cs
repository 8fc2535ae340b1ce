/*
 * Game component holding a SwipeLineTrail.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game] public class SwipeHelpVisualComponent : IComponent {
    public SwipeLineTrail Trail;
}
