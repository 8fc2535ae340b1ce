/*
 * Turns PhysicsAttributes into GameplayAttributes. Each curve-type index in the ball score
 * attributes is resolved to a curve from the shared CharacterCurveParameters, and the attributes
 * are then passed together with those curves to the GameplayAttributes constructor.
 */
using System;

public class GameplayAttributesFactory
{
	private CharacterCurveParameters _curveParameters;

	public GameplayAttributesFactory(CharacterCurveParameters curveParameters)
	{
		_curveParameters = curveParameters;
	}

	public GameplayAttributes Convert(PhysicsAttributes attributes)
	{
		GameplayAttributes.BallScoringCurves bsc;
		bsc = new GameplayAttributes.BallScoringCurves();

		// A negative index means no curve. For example, ScoreByBallSpeedCurveType = -1 skips the
		// lookup and leaves ScoreByBallSpeedCurve at its default, while 0 or more is passed
		// unchanged to the matching getter.
		if (attributes.BallScoreAttributes.ScoreByBallSpeedCurveType >= 0)
		{
			bsc.ScoreByBallSpeedCurve = _curveParameters.GetScoreByBallSpeedCurves(attributes.BallScoreAttributes.ScoreByBallSpeedCurveType);
		}
		
		if (attributes.BallScoreAttributes.ScoreByBallHeightCurveType >= 0)
		{
			bsc.ScoreByBallHeightCurve = _curveParameters.GetScoreByBallHeightCurves(attributes.BallScoreAttributes.ScoreByBallHeightCurveType);
		}
		
		if (attributes.BallScoreAttributes.ScoreByBallDistanceCurveType >= 0)
		{
			bsc.ScoreByBallDistanceCurve = _curveParameters.GetScoreByBallDistanceCurves(attributes.BallScoreAttributes.ScoreByBallDistanceCurveType);
		}
		
		if (attributes.BallScoreAttributes.ScoreByHandicapTimeCurveType >= 0)
		{
			bsc.ScoreByHandicapTimeCurve = _curveParameters.GetScoreByHandicapTimeCurves(attributes.BallScoreAttributes.ScoreByHandicapTimeCurveType);
		}
		
		return new GameplayAttributes(attributes, bsc);
	}
}
