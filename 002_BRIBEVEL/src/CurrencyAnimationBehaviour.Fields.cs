using UnityEngine;

public partial class CurrencyAnimationBehaviour
{
    private Vector3 origin;
    private Vector3 destination;
}
