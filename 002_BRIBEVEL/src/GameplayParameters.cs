/*
 * Holds designer-tuned gameplay values as an asset: six curves read through thin Evaluate
 * wrappers, and four scalar settings exposed read-only. The polar stroke strategies multiply the
 * score-based radial error by the speed-based multiplier from this asset to get the aim spread, so
 * reshaping either curve changes shot accuracy directly. Nothing here is cached or validated; each
 * call reads the serialized data as it currently is.
 */
using UnityEngine;

[CreateAssetMenu]
public class GameplayParameters : ScriptableObject
{
    [SerializeField] private AnimationCurve _radialErrorWithScore;             
    [SerializeField] private AnimationCurve _radialStdDevErrorMultiplierWithBallSpeed; 
    [SerializeField] private AnimationCurve _normalizedRecoverTimeCurve;
    [SerializeField] private AnimationCurve _recoverTimeMultiplierWithNormalizedInputSpeed;
    [SerializeField] private AnimationCurve _ballPowerWithScore;
    [SerializeField] private AnimationCurve _reachWithHandicapTime;

    [SerializeField] private float          _strokeTimeTolerance;
    [SerializeField] private float          _latencyTolerance;
    [SerializeField] private float          _serveTimeout;
    [SerializeField] private float          _botMatchserveTimeout;

    public float RadialErrorWithScoreTerm(float value)
    {
        return _radialErrorWithScore.Evaluate(value);
    }

    /// <summary>
    /// Evaluates the curve stored in _radialStdDevErrorMultiplierWithBallSpeed; the strategies pass
    /// a normalized input speed here and multiply the result into the score-based radial error.
    /// </summary>
    public float RadialStdDevErrorMultiplierWithInputNormalizedSpeed(float value)
    {
        return _radialStdDevErrorMultiplierWithBallSpeed.Evaluate(value);
    }
    
    /// <summary>
    /// Reads the time of the curve's second key, so the curve needs at least two keys or the keys
    /// index throws; the next method reads the fourth key and so needs at least four.
    /// </summary>
    public float FirstThirdLimitStdDevErrorNormalizedSpeed()
    {
        return _radialStdDevErrorMultiplierWithBallSpeed.keys[1].time;
    }

    public float SecondThirdLimitStdDevErrorNormalizeSpeed()
    {
        return _radialStdDevErrorMultiplierWithBallSpeed.keys[3].time;
    }

    public float NormalizedRecoverTime(float value)
    {
        return _normalizedRecoverTimeCurve.Evaluate(value);
    }
    
    public float RecoverTimeMultiplierWithNormalizedInputSpeed(float value)
    {
        return _recoverTimeMultiplierWithNormalizedInputSpeed.Evaluate(value);
    }

    public float BallPowerWithScore(float score)
    {
        return _ballPowerWithScore.Evaluate(score);
    }

    public float ReachWithHandicapTime(float time)
    {
        return _reachWithHandicapTime.Evaluate(time);
    }

    public float StrokeTimeTolerance
    {
        get
        {
            return _strokeTimeTolerance;
        }
    }

    public float LatencyTolerance
    {
        get
        {
            return _latencyTolerance;
        }
    }
    
    public float ServeTimeout
    {
        get
        {
            return _serveTimeout;
        }
    }

    public float BotMatchServeTimeout
    {
        get
        {
            return _botMatchserveTimeout;
        }
    }
}
