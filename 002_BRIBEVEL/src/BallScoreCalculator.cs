/*
 * Scores a stroke as the sum of four curve lookups from BallScoringCurves, one per ScoreVariables
 * field, with ball speed first divided by accuracy. Both ShotScore overloads compute the same
 * total, and the second also writes each part to its ref argument. MaxReach scales a character's
 * Reach into the reach radius used by the stroke checks.
 */
using static GameplayAttributes;

public static class BallScoreCalculator 
{
	/// <summary>
	/// Per-stroke inputs, each read by exactly one curve in ShotScore.
	/// </summary>
	public struct ScoreVariables
	{
		public float StrokeDistance;
		public float BallSpeedAtStrokePosition;
		public float BallHeight;
		public float HandicapTime;

		public override string ToString()
		{
			return string.Format("[ScoreVariables] StrokeDistance {0}, BallSpeedAtStrokePosition {1}, BallHeight {2}, HandicapTime {3}",
				StrokeDistance,
				BallSpeedAtStrokePosition,
				BallHeight,
				HandicapTime
			);
		}
	}
	
	
    public static float ShotScore(BallScoringCurves ballScoring, ScoreVariables scoreVariables, float accuracy)
    {
		float ballSpeedContribution = BallSpeedScoreContribution(ballScoring, scoreVariables.BallSpeedAtStrokePosition, accuracy);
		float ballHeightContribution = BallHeightScoreContribution(ballScoring, scoreVariables.BallHeight);
		float ballDistanceContribution = BallDistanceScoreContribution(ballScoring, scoreVariables.StrokeDistance);
		float handicapTimeContribution = HandicapTimeScoreContribution(ballScoring, scoreVariables.HandicapTime);

        return ballSpeedContribution + ballHeightContribution + ballDistanceContribution + handicapTimeContribution;
    }

	/// <summary>
	/// The refs are overwritten, not added to, so each holds one contribution of the returned
	/// total.
	/// </summary>
	public static float ShotScore(BallScoringCurves ballScoring, ScoreVariables scoreVariables, float accuracy, ref float scoreSpeed, 
								  ref float scoreDistance, ref float scoreHeight, ref float scoreHandicapTime)
	{
		scoreSpeed = BallSpeedScoreContribution(ballScoring, scoreVariables.BallSpeedAtStrokePosition, accuracy);
		scoreHeight = BallHeightScoreContribution(ballScoring, scoreVariables.BallHeight);
		scoreDistance = BallDistanceScoreContribution(ballScoring, scoreVariables.StrokeDistance);
		scoreHandicapTime = HandicapTimeScoreContribution(ballScoring, scoreVariables.HandicapTime);

		return scoreSpeed + scoreHeight + scoreDistance + scoreHandicapTime;
	}


	/// <summary>
	/// The curve is indexed by speed over accuracy, so lower accuracy looks up a higher speed:
	/// speed 20 with accuracy 0.5 reads the curve at 40.
	/// </summary>
	private static float BallSpeedScoreContribution(BallScoringCurves ballScoring, float ballSpeed, float accuracy)
    {
		return ballScoring.ScoreByBallSpeedCurve.Evaluate(ballSpeed / accuracy);
	}
	private static float BallHeightScoreContribution(BallScoringCurves ballScoring, float ballHeight)
	{
		return ballScoring.ScoreByBallHeightCurve.Evaluate(ballHeight);
	}
	private static float BallDistanceScoreContribution(BallScoringCurves ballScoring, float ballDistance)
	{
		return ballScoring.ScoreByBallDistanceCurve.Evaluate(ballDistance);
	}
	private static float HandicapTimeScoreContribution(BallScoringCurves ballScoring, float handicapTime)
	{
		return ballScoring.ScoreByHandicapTimeCurve.Evaluate(handicapTime);
	}


	/// <summary>
	/// Reach × 1.6 × handicap; with the default handicap of 1, Reach 1 gives 1.6.
	/// </summary>
	public static float MaxReach (GameplayAttributesComponent attributes, float handicap = 1)
    {
        return attributes.Reach * 1.6f * handicap;
    }
}
