using UnityEngine;

public partial class CurrencyAnimationBehaviour
{
    // Where the sprites start and where they fly to, at z = 0
    private Vector3 origin;
    private Vector3 destination;
}
