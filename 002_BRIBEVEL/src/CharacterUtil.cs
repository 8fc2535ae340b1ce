using UnityEngine;

/// <summary>
/// The ratios split strokeDistance/reach into four bands, with bounds at 0.727, 1.136 and 1.273.
/// Each band includes its upper bound.
/// </summary>
public class CharacterUtil
{
	private static float _closeToBodyUpperLimitRatio = 0.727f;
	private static float _optimalUpperLimitRatio = 1.136f;
	private static float _farUpperLimitRatio = 1.273f;

    public static bool IsUsingForehand (Vector3 characterPosition, Vector3 ballPosition, Vector3 ballIncomingDirection, bool leftHanded)
    {
        Vector3 charToBallDirection = ballPosition - characterPosition;
        charToBallDirection.y = 0;
        ballIncomingDirection.y = 0;
        // The sign of the y of the cross product tells which side of the character the ball passes
        // on. It picks forehand for right-handers when positive, and the reverse for left-handers.
        float crossProductY = Vector3.Cross (charToBallDirection, ballIncomingDirection).y;
        // A cross product of exactly 0 gives backhand for both hands.
        bool useForehand = (!leftHanded && crossProductY > 0) || (leftHanded && crossProductY < 0);

        return useForehand;
    }

    public static bool IsSmashForehand (bool leftHanded, Vector3 characterPosition, Vector3 ballIncomingDirection)
    {
        // computing the next forward vector if character does turn into the smash
        Vector3 forwardTowardNet = Vector3.Cross(-1 * characterPosition.z * Vector3.forward, Vector3.up);
        // The forward vector is the z offset rotated about up, so its sign depends on which half
        // of the court the character stands in. A character at z = 0 gets a zero vector, which
        // always counts as forehand.
        var forwardPlayer = leftHanded ? - 1*forwardTowardNet : forwardTowardNet;
        // Vector3.SignedAngle is not determinisitic
        return (forwardPlayer.x * ballIncomingDirection.x >= 0);
    }

    /** Returns the height of float. It corresponds to the superior "limit line"
	* for cursor on the blue "spot" on the ground.
	* (Works the same for plate motion's cursor)
	*/
    public static float CharacterReachCenterHeight(GameplayAttributesComponent attributes)
    {
        return attributes.Height * 0.75f;
    }

    public static Vector3 CharacterReachCenter(Vector3 characterPos, GameplayAttributesComponent attributes)
    {
        float reachCenterHeight = CharacterReachCenterHeight(attributes);
        Vector3 ballPositionOnPlayerHands = characterPos;
        return new Vector3(ballPositionOnPlayerHands.x, reachCenterHeight, ballPositionOnPlayerHands.z);
    }

    public static bool HasSmashHeight(float ballHeight, float reach, float reachCenterHeight)
    {
        // A smash needs the ball at least one reach above the reach center. A step-back smash
        // needs 1.4 reaches.
        return ((ballHeight - reachCenterHeight) >= reach);
    }

    public static bool HasStepBackSmashHeight(float ballHeight, float reach, float reachCenterHeight)
    {
        return ((ballHeight - reachCenterHeight) >= (1.4f * reach));
    }

    /** 
	* 
	* Some methods to know in which area our character wants to hit the ball the superior part semi cylinder
	*/
    public static bool IsCloseToBody (float reach, float strokeDistance)
    {
	    // A reach of 0 divides by zero. That gives infinity, which falls in the super-far band.
	    return (strokeDistance/reach) <= _closeToBodyUpperLimitRatio;
    }
    public static bool IsStrokeOptimalDistance(float reach, float strokeDistance)
    {
	   float rate = (strokeDistance / reach);
	   return _closeToBodyUpperLimitRatio < rate && rate <= _optimalUpperLimitRatio;
    }
    public static bool IsStrokeFarDistance(float reach, float strokeDistance)
    {
	   float rate = (strokeDistance / reach);
	   return _optimalUpperLimitRatio < rate && rate <= _farUpperLimitRatio;
    }
    public static bool IsStrokeSuperFarDistance(float reach, float strokeDistance)
    {
	   return _farUpperLimitRatio < (strokeDistance / reach);
    }
}
