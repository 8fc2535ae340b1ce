/*
 * Holds an entity's CharacterVisual together with an animator speed and a 2D orientation.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

[Game]
public class CharacterVisualComponent : IComponent {
    public CharacterVisual Visual;
    public float AnimatorSpeed;

    public Vector2 Orientation;

}
