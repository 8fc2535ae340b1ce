/*
 * Holds the BallMachine visual; HeadTransform and TopTransform read through it on every access, so
 * Visual must be set first.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

[Game]
public class BallMachineVisualComponent : IComponent {
    public BallMachine Visual;
    public Transform HeadTransform { get { return Visual.HeadTransform; } }
    public Transform TopTransform { get { return Visual.TopTransform; } }
}
