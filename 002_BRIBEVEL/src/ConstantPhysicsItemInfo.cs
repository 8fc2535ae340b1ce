/*
 * Holds an item's fixed physics numbers: height, reach, maximum shot speed, two receiving score
 * constants and four curve type codes. Both constructors pass their values to Setup, which is the
 * only writer of the fields. The type exposes only getters, so an instance does not change after
 * construction. The JSON constructor reads each value from a named key. ItemConfig builds one from
 * the item's "non_upgradable_physics" object, or from an empty object when that key is missing.
 */
using CustomExtensions;

public class ConstantPhysicsItemInfo
{

	private	float	_height;
	private	float 	_reach;
	private	float	_maxShotSpeed;
	private	float	_receivingAngleScoreConstant;
	private	float	_receivingInputScoreConstant;
	/// <summary>
	/// The four curve type codes are shorts, and the JSON constructor gives each of them a default
	/// of -1 rather than 0.
	/// </summary>
	private short	_scoreByBallSpeedCurveType;
	private short	_scoreByBallDistanceCurveType;
	private short	_scoreByBallHeightCurveType;
	private short	_scoreByHandicapTimeCurveType;

	public float Height
	{
		get {
			return _height;
		}
	}

	public float Reach
	{
		get {
			return _reach;
		}
	}

	public float MaxShotSpeed
	{
		get {
			return _maxShotSpeed;
		}
	}

	public float ReceivingAngleScoreConstant
	{
		get {
			return _receivingAngleScoreConstant;
		}
	}

	public float ReceivingInputScoreConstant
	{
		get {
			return _receivingInputScoreConstant;
		}
	}

	public short ScoreByBallSpeedCurveType
	{
		get {
			return _scoreByBallSpeedCurveType;
		}
	}

	public short ScoreByBallDistanceCurveType
	{
		get {
			return _scoreByBallDistanceCurveType;
		}
	}

	public short ScoreByBallHeightCurveType
	{
		get {
			return _scoreByBallHeightCurveType;
		}
	}

	public short ScoreByHandicapTimeCurveType
	{
		get {
			return _scoreByHandicapTimeCurveType;
		}
	}

	public ConstantPhysicsItemInfo(SimpleJson.JsonObject physicsInfoJson)
	{
		// The keys for the two receiving constants end in "K" ("receivingAngleScoreK",
		// "receivingInputScoreK") while the matching properties end in "Constant", so renaming
		// only one side breaks the mapping. Each float read passes a default of 0.
		float h 	= 								physicsInfoJson.GetWithDefault<float>("height", 					0);
		float r 	= 								physicsInfoJson.GetWithDefault<float>("reach", 						0);
		float ms 	= 								physicsInfoJson.GetWithDefault<float>("maxShotSpeed", 				0);
		float rAsk 	= 								physicsInfoJson.GetWithDefault<float>("receivingAngleScoreK", 		0);
		float rIsk 	= 								physicsInfoJson.GetWithDefault<float>("receivingInputScoreK", 		0);
		short sbsct	= physicsInfoJson.GetWithDefault<short>("scoreByBallSpeedCurveType", 		-1);
		short sbdct = physicsInfoJson.GetWithDefault<short>("scoreByBallDistanceCurveType", 	-1);
		short sbhct = physicsInfoJson.GetWithDefault<short>("scoreByBallHeightCurveType", 		-1);
		short sbtct = physicsInfoJson.GetWithDefault<short>("scoreByHandicapTimeCurveType", 	-1);

		// Arguments go to Setup in the same order as the second constructor's parameters. Setup
		// assigns by position, so swapping two values of the same type would still compile but
		// fill the wrong fields.
		Setup(h, r, ms, rAsk, rIsk, sbsct, sbdct, sbhct, sbtct);
	}

	public ConstantPhysicsItemInfo(float height, float reach, float maxShotSpeed, float receivingAngleScoreConstant, float receivingInputScoreConstant,
								   short scoreByBallSpeedCurveType, short scoreByBallDistanceCurveType, short scoreByBallHeightCurveType, short scoreByHandicapTimeCurveType)
	{
		Setup(height, reach, maxShotSpeed, receivingAngleScoreConstant, receivingInputScoreConstant, scoreByBallSpeedCurveType, scoreByBallDistanceCurveType, scoreByBallHeightCurveType, scoreByHandicapTimeCurveType);
	}

	private void Setup(float height, float reach, float maxShotSpeed, float receivingAngleScoreConstant, float receivingInputScoreConstant,
		short scoreByBallSpeedCurveType, short scoreByBallDistanceCurveType, short scoreByBallHeightCurveType, short scoreByHandicapTimeCurveType)
	{
		_height 							= height;
		_reach 								= reach;
		_maxShotSpeed						= maxShotSpeed;
		_receivingAngleScoreConstant 		= receivingAngleScoreConstant;
		_receivingInputScoreConstant 		= receivingInputScoreConstant;
		_scoreByBallSpeedCurveType 			= scoreByBallSpeedCurveType;
		_scoreByBallDistanceCurveType 		= scoreByBallDistanceCurveType;
		_scoreByBallHeightCurveType 		= scoreByBallHeightCurveType;
		_scoreByHandicapTimeCurveType 		= scoreByHandicapTimeCurveType;
	}
}
