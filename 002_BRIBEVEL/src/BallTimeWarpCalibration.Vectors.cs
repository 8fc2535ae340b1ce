using UnityEngine;

public partial class BallTimeWarpCalibration
{
    [Header("Test Trajectory")]
    [SerializeField] Vector3 initialPosition;
    [SerializeField] Vector3 initialVelocity;
}
