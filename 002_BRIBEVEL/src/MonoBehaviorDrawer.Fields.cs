/*
 * Holds one list of positions, which stays null until some code assigns it.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class MonoBehaviorDrawer {
    List<Vector3> _positions;
}
