/*
 * Start position and velocity of a ball flight, set in the Unity inspector.
 */
using UnityEngine;

public partial class BallTimeWarpCalibration
{
    [SerializeField] Vector3 initialPosition;
    [SerializeField] Vector3 initialVelocity;
}
