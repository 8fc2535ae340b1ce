/*
 * An offset from the followed position, set in the Unity inspector.
 */
using UnityEngine;

public partial class FollowTransformPosition
{
    [SerializeField]
    private Vector3 _offset;
}
