using UnityEngine;

public partial class SimpleRotator
{
    [SerializeField]
    private Vector3 _axis = Vector3.up;
}
