/*
 * Editor asset with stamina tuning values: a speed handicap curve, a rally recover ratio and a
 * consumption constant exposed as K.
 */
using UnityEngine;

[CreateAssetMenu]
public class StaminaParameters : ScriptableObject
{
    [SerializeField]
    private AnimationCurve _speedHandicapCurve;

    [SerializeField]
    private float _staminaRallyRecoverRatio;

    [SerializeField]
    private float _staminaConsumptionK;

    public AnimationCurve SpeedHandicapCurve { get { return _speedHandicapCurve; } }
    public float StaminaRallyRecoverRatio { get { return _staminaRallyRecoverRatio; } }
    public float K { get { return _staminaConsumptionK; } }

    /// <summary>
    /// Delegates to AnimationCurve.Evaluate, whose result outside the keyed range follows the
    /// curve's wrap mode.
    /// </summary>
    public float GetSpeedHandicap(float value)
    {
        return _speedHandicapCurve.Evaluate(value);
    }
}
