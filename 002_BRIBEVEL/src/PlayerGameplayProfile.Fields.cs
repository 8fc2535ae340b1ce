using UnityEngine;

public partial class PlayerGameplayProfile
{
    /// <summary>
    /// No modifier, so private. It is Vector3.zero until assigned.
    /// </summary>
    Vector3 _p0_w;
}
