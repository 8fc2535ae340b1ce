/*
 * Game and History player component with an indexed Id and a last input position; the copy
 * constructor duplicates both fields.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game, History]
public partial class PlayerComponent : IComponent {
    [EntityIndex] public int Id;
    public UnityEngine.Vector3 LastInputPosition;

    public PlayerComponent() { }

    public PlayerComponent(PlayerComponent player) {
        Id = player.Id;
        LastInputPosition = player.LastInputPosition;
    }
}
