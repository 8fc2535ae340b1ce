/*
 * Movement from an initial point toward a target at a set speed.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

[Game, History]
public partial class MovementComponent : IComponent {
    public Vector3 ParametricInitialPosition;
    public float ParametricTime;
    public Vector3 TargetPosition;
    public float Speed;

    /// <summary>
    /// 6 units at Speed 3 gives 2; Speed 0 gives infinity or NaN.
    /// </summary>
    public float TimeToReachParametricTarget() {
        return (TargetPosition - ParametricInitialPosition).magnitude / Speed;
    }

    /// <summary>
    /// True when the z offset is below 0.001.
    /// </summary>
    public bool IsSidewalking() {
        return Mathf.Abs((TargetPosition - ParametricInitialPosition).z) < 0.001f;
    }
}
