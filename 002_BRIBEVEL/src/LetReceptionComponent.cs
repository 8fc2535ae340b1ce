/*
 * Game and History component holding a remaining time and a position.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game, History]
public class LetReceptionComponent : IComponent {
    public float TimeLeft;
    public UnityEngine.Vector3 Position;
}
