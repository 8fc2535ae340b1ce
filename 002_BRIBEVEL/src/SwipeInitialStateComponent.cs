/*
 * Stores the time and 2D position at which a swipe started.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

[Game]
public class SwipeInitialStateComponent : IComponent {
    public float Time;
    public Vector2 Position;
}
