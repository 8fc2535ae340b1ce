using System.Collections.Generic;
using UnityEngine;

public partial class MonoBehaviorDrawer
{
    private List<Vector3> _positions;
}
