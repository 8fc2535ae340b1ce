/*
 * Game-context component that references the visual giving movement input feedback.
 */
using Entitas;
using UnityEngine;

[Game]
public class MoveInputFeedbackVisualComponent : IComponent
{
    public MovementInputFeedbackVisual Visual;
}
