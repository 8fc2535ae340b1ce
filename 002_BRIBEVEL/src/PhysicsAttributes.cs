/*
 * Mutable bag of a player's physics values, with nested stroke, recovery and scoring structs held
 * in public fields. OverrideAttributes loads most values from JSON, and TimeScaleFactor derives a
 * shared time scale from several players' stroke powers.
 */
using CustomExtensions;

public class PhysicsAttributes 
{
	public struct BallScoringAttributes
	{
		public float         ReceivingAngleScoreConstant;
		public float         ReceivingInputScoreConstant;
		public short         ScoreByBallSpeedCurveType;
		public short         ScoreByBallHeightCurveType;
		public short         ScoreByBallDistanceCurveType;
		public short         ScoreByHandicapTimeCurveType;
	}

	public struct RecoveryAttributes
	{
		public float         MaxRecoverTime;
		public float         MinRecoverTime;
		public float         ReceiveTimeSurplusThreshold;
		public float         RadiusThreshold;
	}

	public struct StrokeAttributes
	{
		public float         Power;
		public float         Accuracy;
	}

	public float              Stamina;
	public float              MaxShotSpeed;
	public float              CharacterSpeed;
	public float              ResponseTime;
	public RecoveryAttributes RecoverTimeAttributes;
	public float              Height;
	public float              Reach;
	public bool               LeftHanded;
	public StrokeAttributes   ForehandAttributes;
	public StrokeAttributes   BackhandAttributes;
	public StrokeAttributes   ServeAttributes;
	public StrokeAttributes   VolleyAttributes;

	public BallScoringAttributes BallScoreAttributes;

	/// <summary>
	/// Structs start zeroed; only the two recovery thresholds get non-zero defaults.
	/// </summary>
	public PhysicsAttributes()
	{
		RecoverTimeAttributes   = new RecoveryAttributes();
		ForehandAttributes      = new StrokeAttributes();
		BackhandAttributes      = new StrokeAttributes();
		ServeAttributes         = new StrokeAttributes();
		VolleyAttributes        = new StrokeAttributes();
		BallScoreAttributes     = new BallScoringAttributes();

		// Assigning through the field changes the stored struct in place, which would not work
		// through a property. OverrideAttributes never sets these two thresholds, so these
		// defaults persist.
		RecoverTimeAttributes.RadiusThreshold = 0.2f;
		RecoverTimeAttributes.ReceiveTimeSurplusThreshold = 0.4f;
	}

	public override string ToString()
	{
		return string.Format("Height: {0} / Reach: {1} / Speed: {2} / FP: {3} / FA: {4} / BP: {5} / BA: {6} / SP: {7} / SA: {8} / " + "VP: {9} / VA: {10} / MaxShotSpeed: {11} ",
		                     Height, Reach, CharacterSpeed, ForehandAttributes.Power, ForehandAttributes.Accuracy, BackhandAttributes.Power, BackhandAttributes.Accuracy,
		                     ServeAttributes.Power, ServeAttributes.Accuracy, VolleyAttributes.Power, VolleyAttributes.Accuracy, MaxShotSpeed);
	}
	
	/// <summary>
	/// The JSON keys "fronthandPower" and "fronthandAccuracy" feed the Forehand fields. LeftHanded,
	/// the ball-scoring values and the two recovery thresholds are left unchanged.
	/// </summary>
	public void OverrideAttributes(SimpleJson.JsonObject physicsInfoJson)
	{
		Stamina = physicsInfoJson.Get<float> ("stamina");
		CharacterSpeed = physicsInfoJson.Get<float> ("speed");
		Height = physicsInfoJson.Get<float> ("height");
		Reach = physicsInfoJson.Get<float> ("reach");
		MaxShotSpeed = physicsInfoJson.Get<float> ("maxShotSpeed");

		ServeAttributes.Power = physicsInfoJson.Get<float> ("servePower");
		BackhandAttributes.Power = physicsInfoJson.Get<float> ("backhandPower");
		ForehandAttributes.Power = physicsInfoJson.Get<float> ("fronthandPower");
		VolleyAttributes.Power = physicsInfoJson.Get<float> ("volleyPower");
		ServeAttributes.Accuracy = physicsInfoJson.Get<float> ("serveAccuracy");
		BackhandAttributes.Accuracy = physicsInfoJson.Get<float> ("backhandAccuracy");
		ForehandAttributes.Accuracy = physicsInfoJson.Get<float> ("fronthandAccuracy");
		VolleyAttributes.Accuracy = physicsInfoJson.Get<float> ("volleyAccuracy");

		RecoverTimeAttributes.MaxRecoverTime = physicsInfoJson.Get<float> ("maxRecoverTime");
		RecoverTimeAttributes.MinRecoverTime = physicsInfoJson.Get<float> ("minRecoverTime");
		ResponseTime = physicsInfoJson.Get<float> ("responseTime");
	}

	/// <summary>
	/// Volley power is excluded from the average.
	/// </summary>
	private float AveragePower()
	{
		return (BackhandAttributes.Power + ForehandAttributes.Power + ServeAttributes.Power) / 3.0f;
	}

	private float SlowdownFactor()
	{
		// Maps an average power of 1 to a factor of 1, and raises the factor by one third for each
		// extra unit of power.
		return (AveragePower() + 2) / 3f;
	}

	/// <summary>
	/// Averages the players' slowdown factors and returns the reciprocal, so stronger players slow
	/// time down. Example: average powers 1 and 4 give factors 1 and 2, a mean of 1.5, and a result
	/// of about 0.667.
	/// </summary>
	public static float TimeScaleFactor(params PhysicsAttributes[] attributes)
	{
		var sum = 0f;
		for (var i = 0; i < attributes.Length; i++)
			sum += attributes [i].SlowdownFactor();
		sum /= attributes.Length;

		return 1 / sum;
	}
}
