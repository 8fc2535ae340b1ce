using UnityEngine;

public partial class TrajectoryStep
{
    public Vector3 Position;
}
