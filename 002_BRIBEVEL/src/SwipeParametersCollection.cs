/*
 * Bundles the three swipe parameter assets so GameplayConfig can take them as one constructor
 * argument and then store each one in its own property.
 */
using UnityEngine;

public class SwipeParametersCollection : ScriptableObject
{
    /// <summary>
    /// Assigned in the editor; each getter hands back its slot exactly as serialized.
    /// </summary>
    [SerializeField]
    private SwipeDirectHelpingGameplayParameters _swipeDirectHelpingParamters;

    [SerializeField]
    private SwipeRegionsGameplayParameters _swipeRegionsGameplayParameters;

    [SerializeField]
    private SwipeTimeGameplayParameters _swipeTimeGameplayParameters;

    public SwipeDirectHelpingGameplayParameters SwipeDirectHelpingGameplayParameters
    {
        get { return _swipeDirectHelpingParamters; }
    }

    public SwipeRegionsGameplayParameters SwipeRegionsGameplayParameters
    {
        get { return _swipeRegionsGameplayParameters; }
    }

    public SwipeTimeGameplayParameters SwipeTimeGameplayParameters
    {
        get { return _swipeTimeGameplayParameters; }
    }
}
