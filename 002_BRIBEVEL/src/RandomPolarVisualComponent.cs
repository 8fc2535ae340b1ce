/*
 * Links an owner id, indexed for lookup, to a ToroidPolarErrorVisual. Visible reads and writes
 * that visual's flag.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class RandomPolarVisualComponent : IComponent {
    [EntityIndex]
    public int OwnerId;
    public ToroidPolarErrorVisual Visual;

    public bool Visible {
        get => Visual.Visible;
        set {Visual.Visible = value;}
    }
}
