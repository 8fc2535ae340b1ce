/*
 * Game component holding a reference to an ICourtLinesVisual.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class CourtLinesVisualComponent : IComponent {
    public ICourtLinesVisual Visual;
}
