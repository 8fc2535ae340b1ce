/*
 * Inspector configuration for a freeze effect: an Animator, state names for three difficulty
 * levels plus enable and disable, and an opponent flag.
 */
using UnityEngine;

public class FreezeEffectView : MonoBehaviour
{
    [SerializeField]
    private Animator _animatorFreeze;

    [SerializeField]
    private string _easyFreezeStateName;
    [SerializeField]
    private string _normalFreezeStateName;
    [SerializeField]
    private string _hardFreezeStateName;
    [SerializeField]
    private string _enableFreezeState;
    [SerializeField]
    private string _disableFreezeState;
    [SerializeField]
    private bool _isOpponentFreeze;
}
