using System.Collections.Generic;
using UnityEngine;

public partial class CharacterVisual {
    private Vector3 _lastPosition;
    /// <summary>
    /// The last few side-walk velocities, a ring buffer averaged to smooth the side-walk speed.
    /// </summary>
    private List<Vector3> _lastSideWalkSpeedMemory;
}
