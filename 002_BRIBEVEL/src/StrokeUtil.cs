/*
 * Turns geometry and character attributes into stroke decisions. It finds where a test point lies
 * on the net or baseline, decides whether a contact counts as a volley, picks the accuracy or
 * power attribute that applies, and builds the StrokeType flags for a stroke. The volley test
 * compares the flight time till contact, scaled by a power factor, with the parametric time to the
 * first bounce; it is repeated in GetRallyScore, GetRallyPower and GetStrokeType. The private
 * helpers hand CharacterUtil.IsUsingForehand the stroke point minus the flight start as the
 * incoming direction. All methods are static and keep no state.
 */
using UnityEngine;
using UnityEngine.EventSystems;
	
public class StrokeUtil
{
	/// <summary>
	/// Only forwards the ball score to GameplayParameters.BallPowerWithScore.
	/// </summary>
	public static float GetPowerDumpedTimeToLandIncrease(GameplayParameters gameplayParameters, float ballScore)
	{
		return gameplayParameters.BallPowerWithScore(ballScore);
	}
	
	
	// Calculates player point in net
	public static Vector3 NetTestPosition(Vector2 pointA
		, Vector2 pointB
		, float netHeight
		, float ballRadius)
	{
		float x0 = pointA.x;
		float y0 = pointA.y;
		float x1 = pointB.x;
		float y1 = pointB.y;
		
		// This is the x where the line through A and B crosses 2D y = 0, and it is placed at world
		// Z = 0. For example, with A=(1,-2) and B=(3,2): (1·2 − (−2)·3) / (2 − (−2)) = 8/4 = 2. A
		// and B must differ in y, or the division by zero gives an infinite or NaN x.
		float playerX = (x0 * y1 - y0 * x1) / (y1 - y0);
		// Raises the point one ball radius above the net height.
		float playerY = netHeight + ballRadius + Mathf.Epsilon;
		float playerZ = 0f;

		return new Vector3(playerX, playerY, playerZ);
	}
	
	
	// Calculates player point in baseline within field boundaries
	public static Vector3 BaselineTestPosition(Vector2 pointA
		, Vector2 pointB
		, float yMax
		, float minX_w
		, float maxX_w)
	{
		float x0 = pointA.x;
		float y0 = pointA.y;
		float x1 = pointB.x;
		float y1 = pointB.y;
		float z1 = yMax;
		
		// This is the x where the line through A and B reaches 2D y = yMax, which becomes world Z;
		// it needs y1 ≠ y0.
		float playerX = (x0 * y1 - y0 * x1 - (x0 - x1) * z1) / (y1 - y0);
		float playerY = 0f;
		float playerZ = yMax;

		float x = playerX;
		float y = playerY;
		float z = playerZ;
		
		// Clamping to the width bounds slides the point along the same line: newZ is the line's y
		// at the clamped x, which needs x0 ≠ x1. For example, with A=(0,0), B=(2,4), yMax=10 and
		// bounds ±3: playerX = 20/4 = 5, which is clamped to 3, and newZ = −12/−2 = 6, giving (3,
		// 0, 6).
		if(x < minX_w)
		{
			x = minX_w;
			y = 0f;
			float newZ = (x0 * y1 - y0 * x1 - (y1 - y0) * x) / (x0 - x1);
			z = newZ;
		}
		
		if(x > maxX_w)
		{
			x = maxX_w;
			y = 0f;
			float newZ = (x0 * y1 - y0 * x1 - (y1 - y0) * x) / (x0 - x1);
			z = newZ;
		}
		
		// Player outside play field
		if(Mathf.Abs(z) > Mathf.Abs(yMax))
		{
			// If the clamped point lands farther out than the baseline, the unclamped baseline
			// crossing is used instead.
			x = playerX;
			y = 0f;
			z = playerZ;
		}
		
		// Fixing player behind baseline
		if(z * playerZ < 0f)
		{
		    // A clamped point on the other side of Z = 0 from the baseline also falls back to the
		    // unclamped crossing. When yMax is 0 the product is never negative, so this fallback
		    // never triggers.
		    x = playerX;
		    y = 0f;
			z = playerZ;
		}
		
		return new Vector3(x, y, z);
	}

	public static float GetRallyScore(Vector3 playerPosition
		, Vector3 strokePoint
		, float ballPower
		, float flightTimeTillStrokeContact
		, float ballParametricTimeTill1stBounce
		, Vector3 flightInitialPosition
		, BallScoreCalculator.ScoreVariables scoreVariables
		, GameplayAttributesComponent receiverAttributes)
	{
		float score = 0;
		float scoreSpeed = 0;
		float scoreDistance = 0;
		float scoreHeight = 0;
		float scoreHandicapTime = 0;

		// Discards the per-component breakdown and returns only the total.
		GetRallyScore(playerPosition
			, strokePoint
			, ballPower
			, flightTimeTillStrokeContact
			, ballParametricTimeTill1stBounce
			, flightInitialPosition
			, scoreVariables
			, receiverAttributes
			, ref score
			, ref scoreSpeed
			, ref scoreDistance
			, ref scoreHeight
			, ref scoreHandicapTime);

		return score;
	}

	public static void GetRallyScore(Vector3 playerPosition
		, Vector3 strokePoint
		, float ballPower
		, float flightTimeTillStrokeContact
		, float ballParametricTimeTill1stBounce
		, Vector3 flightInitialPosition
		, BallScoreCalculator.ScoreVariables scoreVariables
		, GameplayAttributesComponent receiverAttributes
		, ref float score, ref float scoreSpeed, ref float scoreDistance, ref float scoreHeight, ref float scoreHandicapTime)
	{
		// Is the character playing volley or not?
		float veolleyAccuracy = 1f;
		
		// Volley test. For example, 0.8 × 1.5 = 1.2 against a bounce at 1.0 is not a volley, so
		// the forehand or backhand accuracy is used instead of the volley accuracy.
		if(flightTimeTillStrokeContact * ballPower < ballParametricTimeTill1stBounce)
		{
			veolleyAccuracy = receiverAttributes.CharacterAttributes.VolleyAttributes.Accuracy;
		}
		else
		{
			veolleyAccuracy = GetFrontBackhandAccuracy(playerPosition, receiverAttributes, flightInitialPosition, strokePoint);
		}

		// The chosen accuracy goes into BallScoreCalculator.ShotScore, which fills the four ref
		// components and returns the total that is written to score.
		score = BallScoreCalculator.ShotScore(receiverAttributes.BallScoreCurves
			, scoreVariables
			, veolleyAccuracy
			, ref scoreSpeed
			, ref scoreDistance
			, ref scoreHeight
			, ref scoreHandicapTime);
	}

	public static float GetRallyPower(Vector3 playerPosition
		, float flightTimeTillStrokeContact
		, float ballParametricTimeTill1stBounce
		, Vector3 ballInitialPosition
		, Vector3 strokePoint
		, GameplayAttributesComponent strokerAttributes)
	{
		// Is the character playing volley or not?
		float scoreBallPower = 1f;

		// Unlike GetRallyScore, this volley test scales the flight time by the stroker's volley
		// power rather than by the ball's power, so the two methods can classify the same contact
		// differently.
		if(flightTimeTillStrokeContact * strokerAttributes.CharacterAttributes.VolleyAttributes.Power < ballParametricTimeTill1stBounce)
		{
			scoreBallPower = strokerAttributes.CharacterAttributes.VolleyAttributes.Power;
		}
		else
		{
			scoreBallPower = GetFrontBackhandPower(playerPosition
				, strokerAttributes
				, ballInitialPosition
				, strokePoint);
		}

		return scoreBallPower;
	}
	
	private static float GetFrontBackhandPower(Vector3 playerPosition
		, GameplayAttributesComponent attributes
		, Vector3 flightInitialPosition
		, Vector3 strokePoint)
	{
		float accuracy = 1f;

		// Returns the Power attribute of whichever side IsUsingForehand picks, even though the
		// local is named accuracy.
		if(CharacterUtil.IsUsingForehand(playerPosition, strokePoint, strokePoint - flightInitialPosition, attributes.LeftHanded))
		{
			accuracy = attributes.CharacterAttributes.ForehandAttributes.Power;
		}
		else
		{
			accuracy = attributes.CharacterAttributes.BackhandAttributes.Power;
		}

		return accuracy;
	}
	
	private static float GetFrontBackhandAccuracy(Vector3 playerPosition
		, GameplayAttributesComponent attributes
		, Vector3 flightInitialPosition
		, Vector3 strokePoint)
	{
		float accuracy = 1f;

		// Makes the same side choice as GetFrontBackhandPower but returns Accuracy.
		if(CharacterUtil.IsUsingForehand(playerPosition, strokePoint, strokePoint - flightInitialPosition, attributes.LeftHanded))
		{
			accuracy = attributes.CharacterAttributes.ForehandAttributes.Accuracy;
		}
		else
		{
			accuracy = attributes.CharacterAttributes.BackhandAttributes.Accuracy;
		}

		return accuracy;
	}
	
	public static StrokeType GetStrokeType(
		bool leftHanded, 
		bool serving, 
		float maxShotSpeed, 
		float ballPower,
		float ballNaiveStroke, 
		float flightTimeTillStrokeContact, 
		float ballParametricTimeTill1stBounce,
		float reach, 
		float reachCenterHeight,
		float strokeDistance,
		Vector3 receivePosition, 
		Vector3 strokePoint, 
		Vector3 ballIncomingDirection)
	{
		// The checks run in priority order: serving, then close to body, then smash height, then
		// forehand or backhand. The first check that holds fixes the base flag.
		StrokeType strokeType = StrokeType.None;

		if(serving)
		{
			strokeType = StrokeType.Service;
		}
		else if(CharacterUtil.IsCloseToBody(reach, strokeDistance))
		{
			strokeType = StrokeType.CloseToBody;
		}
		else if(CharacterUtil.HasSmashHeight(strokePoint.y, reach, reachCenterHeight))
		{
			strokeType = StrokeType.Smash;

			// A step-back smash gets no forehand or backhand flag.
			if(CharacterUtil.HasStepBackSmashHeight(strokePoint.y, reach, reachCenterHeight))
			{
				strokeType |= StrokeType.StepBack;
			}
			else
			{
				if(CharacterUtil.IsSmashForehand(leftHanded, receivePosition, ballIncomingDirection))
				{
					strokeType |= StrokeType.Forehand;
				}
				else
				{
					strokeType |= StrokeType.Backhand;
				}
			}
		}
		else
		{
			if(CharacterUtil.IsUsingForehand(receivePosition, strokePoint, ballIncomingDirection, leftHanded))
			{
				strokeType = StrokeType.Forehand;
			}
			else
			{
				strokeType = StrokeType.Backhand;
			}
			
			// Same volley test as GetRallyScore, scaled by ballPower.
			if(flightTimeTillStrokeContact * ballPower < ballParametricTimeTill1stBounce)
			{
				strokeType |= StrokeType.Volley;
				
				// Volleys only ever get Strong with Optimal, Weak with Far, or Weak with Optimal.
				// Far and SuperFar distances both map to Far, and Medium is never set.
				if(IsStrongStroke(ballNaiveStroke, maxShotSpeed))
				{
					strokeType |= StrokeType.Strong;
					strokeType |= StrokeType.Optimal;
				}
				else
				{
					strokeType |= StrokeType.Weak;
					
					if(CharacterUtil.IsStrokeFarDistance(reach, strokeDistance) 
						|| CharacterUtil.IsStrokeSuperFarDistance(reach, strokeDistance))
					{
						strokeType |= StrokeType.Far;
					}
					else
					{
						strokeType |= StrokeType.Optimal;
					}
				}
			}
			else
			{
				// Ground strokes take their power and distance flags from the helpers below, which
				// OR in each predicate that holds.
				strokeType |= GetStrokeStrength(ballNaiveStroke, maxShotSpeed);
				
				strokeType |= GetStrokeDistance(reach, strokeDistance);
			}
		}

		return strokeType;
	}

	public static StrokeType GetStrokeDistance(float reach, float strokeDistance)
	{
		StrokeType strokeType = StrokeType.None;

		// Each predicate is tested separately and ORed in, so the result carries every distance
		// flag whose test passes, or None if no test passes.
		if(CharacterUtil.IsStrokeOptimalDistance(reach, strokeDistance))
			strokeType |= StrokeType.Optimal;
				
		if(CharacterUtil.IsStrokeFarDistance(reach, strokeDistance))
			strokeType |= StrokeType.Far;
					
		if(CharacterUtil.IsStrokeSuperFarDistance(reach, strokeDistance))
			strokeType |= StrokeType.SuperFar;

		return strokeType;
	}

	public static StrokeType GetStrokeStrength(float strokeInitialSpeed, float maxShotSpeed)
	{
		StrokeType strokeType = StrokeType.None;
		
		// The thresholds sit at 30% and 50% of maxShotSpeed. With a maximum of 40, speeds below 12
		// are Weak, 12 to 20 inclusive are Medium and speeds above 20 are Strong. A non-negative
		// maximum gives exactly one flag, while a NaN speed fails all three tests and yields None.
		if(IsWeakStroke(strokeInitialSpeed, maxShotSpeed))
			strokeType |= StrokeType.Weak;
				
		if(IsMediumStroke(strokeInitialSpeed, maxShotSpeed))
			strokeType |= StrokeType.Medium;
				
		if(IsStrongStroke(strokeInitialSpeed, maxShotSpeed))
			strokeType |= StrokeType.Strong;

		return strokeType;
	}

	private static bool IsWeakStroke(float strokeInitialVelocity, float maxShotSpeed)
	{
		return strokeInitialVelocity < (0.3f * maxShotSpeed);
	}

	private static bool IsMediumStroke(float strokeInitialVelocity, float maxShotSpeed)
	{
	    return (0.3f * maxShotSpeed <= strokeInitialVelocity) && (strokeInitialVelocity <= (0.5f * maxShotSpeed));
	}

	private static bool IsStrongStroke(float strokeInitialVelocity, float maxShotSpeed)
	{
	    return (0.5f * maxShotSpeed) < strokeInitialVelocity;
	}

	public static Vector3 ConvertToWorldPosition(Camera camera, Vector2 position)
	{
		// Intersects the camera ray through the screen position with the horizontal plane through
		// the origin.
		Plane p = new Plane(Vector3.up, Vector3.zero);
		float distance;
			
		Ray ray = camera.ScreenPointToRay(position);
		
		// The bool result is not checked. A ray parallel to the plane leaves distance at 0 and
		// returns the ray origin, while a ray pointing away gives a negative distance and a point
		// behind the camera.
		p.Raycast(ray, out distance);
		
		return ray.GetPoint(distance);
	}
}
