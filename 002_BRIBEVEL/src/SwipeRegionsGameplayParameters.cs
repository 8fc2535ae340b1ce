/*
 * Editor asset holding one curve that maps a screen-region value to a normalised swipe speed,
 * exposed both raw and evaluated.
 */
using UnityEngine;

[CreateAssetMenu]
public class SwipeRegionsGameplayParameters : ScriptableObject
{
    [SerializeField]
    private AnimationCurve _speedNormalizedWithScreenRegion;

    public AnimationCurve SpeedNormalizedWithScreenRegion { get { return _speedNormalizedWithScreenRegion; } }

    public float GetSpeedNormalizedWithScreenRegion(float value)
    {
        return _speedNormalizedWithScreenRegion.Evaluate(value);
    }
}
