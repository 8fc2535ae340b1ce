using UnityEngine;

public partial class PlayerGameplayProfile
{
    // The player's initial position in world space
    protected Vector3 _p0_w;
}
