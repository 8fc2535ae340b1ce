using UnityEngine;

/// <summary>
/// Where the player moves to.
/// </summary>
public partial class MoveInputComponent
{
    public Vector3 Position;
}
