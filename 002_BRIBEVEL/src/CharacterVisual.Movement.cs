using System.Collections.Generic;
using UnityEngine;

public partial class CharacterVisual
{
    private Vector3 _lastPosition;
    private List<Vector3> _lastSideWalkSpeedMemory;
}
