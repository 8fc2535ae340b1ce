using UnityEngine;

public partial class CurrencyAnimationBehaviour
{
    // Where the currency sprites start and where they fly to, set by Setup.
    private Vector3 origin;
    private Vector3 destination;
}
