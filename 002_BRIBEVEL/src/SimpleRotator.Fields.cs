using UnityEngine;

public partial class SimpleRotator
{
    /// <summary>
    /// Serialized private field, set in the Inspector.
    /// </summary>
    [SerializeField]
    private Vector3 _axis;
}
