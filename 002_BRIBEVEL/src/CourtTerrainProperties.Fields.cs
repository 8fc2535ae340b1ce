/*
 * A terrain's terminal velocity vector, serialized so the Unity inspector can set it.
 */
using UnityEngine;

public partial class CourtTerrainProperties {
    [SerializeField]
    private Vector3 _terminalVelocity;
}
