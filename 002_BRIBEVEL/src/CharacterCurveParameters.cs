/*
 * Editor asset of four lists of AnimationCurves, one each for ball speed, ball distance, ball
 * height and handicap time; each getter returns one curve from its list by index.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu]
public class CharacterCurveParameters : ScriptableObject
{
    [SerializeField]
    private List<AnimationCurve> _scoreByBallSpeedCurves;

    [SerializeField]
    private List<AnimationCurve> _scoreByBallDistanceCurves;

    [SerializeField]
    private List<AnimationCurve> _scoreByBallHeightCurves;

    [SerializeField]
    private List<AnimationCurve> _scoreByHandicapTimeCurves;

    /// <summary>
    /// Indexes the list directly, so an index outside 0..Count-1 throws
    /// ArgumentOutOfRangeException; no fallback curve exists.
    /// </summary>
    public AnimationCurve GetScoreByBallSpeedCurves(int index)
    {
        return _scoreByBallSpeedCurves[index];
    }

    public AnimationCurve GetScoreByBallDistanceCurves(int index)
    {
        return _scoreByBallDistanceCurves[index];
    }

    public AnimationCurve GetScoreByBallHeightCurves(int index)
    {
        return _scoreByBallHeightCurves[index];
    }

    public AnimationCurve GetScoreByHandicapTimeCurves(int index)
    {
        return _scoreByHandicapTimeCurves[index];
    }

}
