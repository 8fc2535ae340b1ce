/*
 * Declares the private lastPosition vector field for the partial class GameplaySound.
 */
using UnityEngine;

public partial class GameplaySound
{
    private Vector3 lastPosition;
}
