using UnityEngine;

public partial class NetPositionTest
{
    private TrajectoryMath.WorldConstants constants;
}
