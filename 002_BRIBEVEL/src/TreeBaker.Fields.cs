using UnityEngine;

public partial class TreeBaker {
    /// <summary>
    /// Private but serialized, so it is set in the Inspector.
    /// </summary>
    [SerializeField]
    private Vector3 offset;
}
