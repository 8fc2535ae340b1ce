/*
 * Keeps one private scale vector, which is zero until something assigns it.
 */
using UnityEngine;

public partial class GroundTargetVisual
{
    private Vector3 _originalMainScale;
}
