/*
 * Editor asset holding one curve that maps time spent swiping to a normalised swipe speed, exposed
 * both raw and evaluated.
 */
using UnityEngine;

[CreateAssetMenu]
public class SwipeTimeGameplayParameters : ScriptableObject
{
    [SerializeField]
    private AnimationCurve _speedNormalizedWithTimeSwiping;

    public AnimationCurve SpeedNormalizedWithTimeSwiping { get { return _speedNormalizedWithTimeSwiping; } }

    public float GetSpeedNormalizedWithTimeSwiping(float value)
    {
        return _speedNormalizedWithTimeSwiping.Evaluate(value);
    }
}
