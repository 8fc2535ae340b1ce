/*
 * Read-only gameplay view over a PhysicsAttributes instance plus the curves used to score balls.
 * The instance is held by reference, so later changes to it show through these properties.
 */
using UnityEngine;

public class GameplayAttributes 
{
	/// <summary>
	/// Groups four AnimationCurve references. Copying the struct copies the references, not the
	/// curves themselves.
	/// </summary>
	public struct BallScoringCurves
	{
		public AnimationCurve ScoreByBallSpeedCurve;
		public AnimationCurve ScoreByBallHeightCurve;
		public AnimationCurve ScoreByBallDistanceCurve;
		public AnimationCurve ScoreByHandicapTimeCurve;
	}
	
	private PhysicsAttributes _attributes;
	private BallScoringCurves _curves;

	public float Stamina { get { return _attributes.Stamina; } }
	public float MaxShotSpeed { get { return _attributes.MaxShotSpeed; } }
	public float CharacterSpeed { get { return _attributes.CharacterSpeed; } }
	public float ResponseTime { get { return _attributes.ResponseTime; } }
	/// <summary>
	/// The struct-typed properties return copies, so changing a field on the returned value leaves
	/// the underlying attributes unchanged.
	/// </summary>
	public PhysicsAttributes.RecoveryAttributes RecoverTimeAttributes { get { return _attributes.RecoverTimeAttributes; } }
	public float Height { get { return _attributes.Height; } }
	public float Reach { get { return _attributes.Reach; } }
	public bool LeftHanded { get { return _attributes.LeftHanded; } }
	public PhysicsAttributes.StrokeAttributes ForehandAttributes { get { return _attributes.ForehandAttributes; } }
	public PhysicsAttributes.StrokeAttributes BackhandAttributes { get { return _attributes.BackhandAttributes; } }
	public PhysicsAttributes.StrokeAttributes ServeAttributes { get { return _attributes.ServeAttributes; } }
	public PhysicsAttributes.StrokeAttributes VolleyAttributes { get { return _attributes.VolleyAttributes; } }

	public PhysicsAttributes.BallScoringAttributes BallScoreAttributes { get { return _attributes.BallScoreAttributes; } }
	public BallScoringCurves BallScoreCurves { get { return _curves; } }

	/// <summary>
	/// The output matches PhysicsAttributes.ToString field for field; stamina, response time and
	/// scoring values are not included.
	/// </summary>
	public override string ToString()
	{
		return string.Format("Height: {0} / Reach: {1} / Speed: {2} / FP: {3} / FA: {4} / BP: {5} / BA: {6} / SP: {7} / SA: {8} / " + "VP: {9} / VA: {10} / MaxShotSpeed: {11} ",
		                     Height, Reach, CharacterSpeed, ForehandAttributes.Power, ForehandAttributes.Accuracy, BackhandAttributes.Power, BackhandAttributes.Accuracy,
		                     ServeAttributes.Power, ServeAttributes.Accuracy, VolleyAttributes.Power, VolleyAttributes.Accuracy, MaxShotSpeed);
	}
	
	public GameplayAttributes( PhysicsAttributes attributes, BallScoringCurves curves)
	{
		_attributes = attributes;
		_curves = curves;
	}
}
