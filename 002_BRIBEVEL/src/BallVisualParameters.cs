using UnityEngine;

[CreateAssetMenu]
public class BallVisualParameters : ScriptableObject
{
    [SerializeField]
    private AnimationCurve _ballVisualTimeUntilStrokeContact;

    [SerializeField]
    private AnimationCurve _ballVisualTimeScaleAfterStroke;

    [SerializeField]
    private AnimationCurve _ballVisualTimeUntilStrokeContactWithLatency;

    [SerializeField]
    private AnimationCurve _ballVisualTimeScaleAfterStrokeWithLatency;

    /// <summary>
    /// With strokeParametricTime 0.7 and parametricTime 0.8, the after-stroke curve is read at 0.1
    /// / tolerance; a zero tolerance or stroke time divides by zero.
    /// </summary>
    public float TranslatedBallParametricVisualTime(float parametricTime, float strokeParametricTime, float tolerance)
    {
        float timeUntilContact = TranslatedBallVisualTimeUntilStrokeContact(parametricTime, strokeParametricTime);

        // residualParametricTime equals the amount of time after strokeParametricTime
        // eg: if strokeParametricTime = 0.7f, and parametricTime = 0.8f, then residualParametricTime = 0.1f (and we get closer to 0 as parametricTime gets close to strokeParametricTime)
        float residualParametricTime = Mathf.Max(parametricTime - strokeParametricTime, 0.0f);
        float timeAfterStroke = TranslatedBallVisualTimeAfterStroke(residualParametricTime, tolerance);

        return timeUntilContact + timeAfterStroke;
    }

    /// <summary>
    /// The curve is read at the normalized time parametricTime / referenceTime and scaled back, so
    /// a curve running from (0,0) to (1,1) maps the stroke time to itself.
    /// </summary>
    public float TranslatedBallVisualTimeUntilStrokeContact(float parametricTime, float referenceTime)
    {
        return referenceTime * _ballVisualTimeUntilStrokeContact.Evaluate(parametricTime / referenceTime);
    }

    public float TranslatedBallVisualTimeAfterStroke(float parametricTime, float referenceTime)
    {
        return referenceTime * _ballVisualTimeScaleAfterStroke.Evaluate(parametricTime / referenceTime);
    }

    /// <summary>
    /// Latency pushes back the start of the after-stroke part: with stroke 0.7, latency 0.05 and
    /// time 0.8, the residual is 0.05.
    /// </summary>
    public float TranslatedBallParametricVisualTimeWithLatency(float parametricTime, float strokeParametricTime, float tolerance, float latency)
    {
        float timeUntilContact = TranslatedBallVisualTimeUntilStrokeContactWithLatency(parametricTime, strokeParametricTime);

        // residualParametricTime equals the amount of time after strokeParametricTime plus latency
        // eg: if strokeParametricTime = 0.7f, latency = 0, and parametricTime = 0.8f, then residualParametricTime = 0.1f (and we get closer to 0 as parametricTime gets close to strokeParametricTime)
        float residualParametricTime = Mathf.Max(parametricTime - strokeParametricTime - latency, 0.0f);
        float timeAfterStroke = TranslatedBallVisualTimeAfterStrokeWithLatency(residualParametricTime, tolerance);

        return timeUntilContact + timeAfterStroke;
    }

    public float TranslatedBallVisualTimeUntilStrokeContactWithLatency(float parametricTime, float referenceTime)
    {
        return referenceTime * _ballVisualTimeUntilStrokeContactWithLatency.Evaluate(parametricTime / referenceTime);
    }

    public float TranslatedBallVisualTimeAfterStrokeWithLatency(float parametricTime, float referenceTime)
    {
        return referenceTime * _ballVisualTimeScaleAfterStrokeWithLatency.Evaluate(parametricTime / referenceTime);
    }
}
