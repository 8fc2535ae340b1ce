/*
 * Declares the one private position vector this partial class keeps.
 */
using UnityEngine;

public partial class GroundTargetParameters
{
    private Vector3 _position;
}
