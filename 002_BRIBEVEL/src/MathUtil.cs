using UnityEngine;

public static class MathUtil
{
	// Given the relative position and velocity of the two objects and a maximum reach radius, 
	// this function returns the incoming and outgoing intersection points and the median point of the two.
	// The median point is the midpoint between both intersections of the secant line with the reach circle.
	public static bool GetIntersectionMedianPoint(int playerCourtSide, Vector2 relativePos, Vector2 relativeVel, float maxReach, ref Vector2 incomingIntersectionPoint, 
		ref Vector2 medianPoint, ref Vector2 outgoingIntersectionPoint)
	{
		float A, B, C;
		DefineSecant(relativePos, relativeVel, maxReach, out A, out B, out C);
		float length;
		Vector2 higherIntersection = Vector2.zero; // As seen from the top of the y axis
		Vector2 lowerIntersection = Vector2.zero; // As seen from the bottom of the y axis
		if (LineCircleIntersection(A, B, C, maxReach, out length, ref higherIntersection, ref lowerIntersection))
		{
			// Midpoint of the chord. Example: the path along x = 0 through a circle of radius 1
			// gives intersections (0, 1) and (0, -1) and a median of (0, 0).
			medianPoint = 0.5f * (higherIntersection + lowerIntersection);
			// The court side decides which end of the chord the ball enters from. A negative side
			// takes the higher-y point as incoming, and any other value takes the lower-y point.
			if (playerCourtSide < 0) // Side A
			{
				incomingIntersectionPoint = higherIntersection;
				outgoingIntersectionPoint = lowerIntersection;
			}
			else
			{
				incomingIntersectionPoint = lowerIntersection;
				outgoingIntersectionPoint = higherIntersection;
			}
			return true;
		}
		Logger.LogError("Should never get here");
		return false;
	}
	// Returns the parameters of the secant line A*x + B*y + C = 0 obtained from prolonging pos alongside vel.
	// When vel.x is approximately zero a fixed vertical line is returned instead.
	private static void DefineSecant(Vector2 pos, Vector2 vel, float radius, out float A, out float B, out float C)
	{
		// A near-zero vel.x takes this branch instead of the two-point form below.
		if (Mathf.Approximately(0.0f, vel.x))
		{
			A = 1.0f;
			B = 0.0f;
			C = -pos.x;
			return;
		}
		float x1 = pos.x;
		float y1 = pos.y;
		float x2 = pos.x + vel.x;
		float y2 = pos.y + vel.y;


		// Two-point form through pos and pos + vel, so the line keeps the direction of vel
		// whatever its length.
		A = y2 - y1;
		B = x1 - x2;
		C = -(x1 * y2 - y1 * x2);
	}

	// Intersects the line A*x + B*y + C = 0 with the circle of radius r centered at the origin.
	// Returns the chord length and both intersection points, ordered by their y coordinate.
	private static bool LineCircleIntersection(float A, float B, float C, float r, out float length, ref Vector2 higherIntersection, ref Vector2 lowerIntersection)
	{
		length = 0f;
		// Substitutes x = -(B*y + C) / A into x² + y² = r², which gives a*y² + b*y + c = 0 in y.
		// Example: A = 1, B = 0, C = 0, r = 1 gives a = 1, b = 0, c = -1.
		float a = B * B / A / A + 1f;
		float b = 2.0f * B * C / A / A;
		float c = C * C / A / A - (r * r);

		float d = b * b - 4f * a * c;
		// A tangent line (d == 0) also counts as a miss, so a true result always has two distinct
		// points and a positive length.
		if (d <= 0f) return false; // There isn't intersection with the circle

		float sqrtD = Mathf.Sqrt(d);
		float y_up = (-b + sqrtD) / (2f * a);
		float y_down = (-b - sqrtD) / (2f * a);
		float x_up = -(B * (y_up) / A + C / A);
		float x_down = -(B * (y_down) / A + C / A);

		length = Mathf.Sqrt((x_down - x_up) * (x_down - x_up) + (y_down - y_up) * (y_down - y_up));
		// Sorts the two roots so callers can rely on higher meaning larger y.
		if (y_up > y_down)
		{
			higherIntersection = new Vector2(x_up, y_up);
			lowerIntersection = new Vector2(x_down, y_down);
		}
		else
		{
			higherIntersection = new Vector2(x_down, y_down);
			lowerIntersection = new Vector2(x_up, y_up);
		}
		return true;
	}

	/// <summary>
	/// Unlike ProjectPointLine, the result is not clamped. A point behind the origin projects to a
	/// point behind the origin.
	/// </summary>
	public static Vector3 ClosestPointBetweenPointAndRay(Vector3 point, Ray line)
	{
		// Get vector from point on line to point in space
		Vector3 linePointToPoint = point - line.origin;

		Vector3 lineVec = line.direction;

		//Need to normalize lineVec
		float magnitude = lineVec.magnitude;
		Vector3 lineVecNorm = lineVec;
		// A near-zero direction leaves lineVecNorm near zero, so the result collapses to the ray
		// origin.
		if (magnitude > 0.000001f)
		{
			lineVecNorm /= magnitude;
		}

		// Get the distance from lineStart to closest point along the line
		float linePointToPoint_dot_lineVec = Vector3.Dot(lineVecNorm, linePointToPoint);

		return line.origin + lineVecNorm * linePointToPoint_dot_lineVec;
	}

	public static Vector3 ProjectPointLine(Vector3 point, Vector3 lineStart, Vector3 lineEnd)
	{
		// Get vector from lineStart to point
		Vector3 lineStartToPoint = point - lineStart;

		// Get vector of line
		Vector3 lineVec = lineEnd - lineStart;

		// Need to normalize lineVec
		float magnitude = lineVec.magnitude;
		Vector3 lineVecNorm = lineVec;
		// For a zero-length segment the clamp below bounds the distance to 0, so lineStart is
		// returned.
		if (magnitude > 0.000001f)
		{
			lineVecNorm /= magnitude;
		}

		// Get the distance from lineStart to closest point along the line
		float lineStartToPoint_dot_lineVec = Vector3.Dot(lineVecNorm, lineStartToPoint);

		// Clamp so that if point is outside the endpoints of the line, then we return the closest endpoint.
		lineStartToPoint_dot_lineVec = Mathf.Clamp(lineStartToPoint_dot_lineVec, 0, magnitude);

		// Using the distance computed above, get the point along the line that is closest.
		Vector3 pointOnLine = lineStart + lineVecNorm * lineStartToPoint_dot_lineVec;
		return pointOnLine;
	}

	/// <summary>
	/// This is the distance to the clamped segment, not to the infinite line.
	/// </summary>
	public static float DistancePointLine(Vector3 point, Vector3 lineStart, Vector3 lineEnd)
	{
		return Vector3.Magnitude(ProjectPointLine(point, lineStart, lineEnd) - point);
	}

	public static bool LineLineIntersection(out Vector3 intersection, Vector3 linePoint1, Vector3 lineVec1, Vector3 linePoint2, Vector3 lineVec2)
	{
		//Before going to the complex operations, test if the lines are coplanar and not parallel
		Vector3 linePointDist = linePoint2 - linePoint1;
		Vector3 orthogonalVector = Vector3.Cross(lineVec1, lineVec2);
		Vector3 linePointProjection = Vector3.Cross(linePointDist, lineVec2);

		// If the dot product is near zero the projection of the difference of the points is orthogonal to the orthogonal vector of both directions
		if (Mathf.Abs(Vector3.Dot(linePointDist, orthogonalVector)) < 0.0001f && orthogonalVector.sqrMagnitude > 0.0001f)
		{
			// now know they're in the same plane. do the intersection calculation.
			float t1 = Vector3.Dot(linePointProjection, orthogonalVector) / orthogonalVector.sqrMagnitude;
			intersection = linePoint1 + lineVec1 * t1;
			return true;
		}
		// Skew, parallel or degenerate lines report false with a zero point.
		intersection = Vector3.zero;
		return false;
	}

	public static bool PlanePlaneIntersection(out Vector3 linePoint, out Vector3 lineVec, Vector3 plane1Normal, Vector3 plane1Position, Vector3 plane2Normal, Vector3 plane2Position)
	{
		linePoint = Vector3.zero;
		lineVec = Vector3.zero;

		//Calculate the cross product of the two normals, this is the representation of the line vector that describes the direction of the opening between the two planes
		lineVec = Vector3.Cross(plane1Normal, plane2Normal);

		//Direction inside plane 2, perpendicular to the intersection line
		Vector3 ldir = Vector3.Cross(plane2Normal, lineVec);
		float numerator = Vector3.Dot(plane1Normal, ldir);

		//Check that the planes aren't parallel
		if (Mathf.Abs(numerator) > 0.006f)
		{
			//Vector representing the vector from one plane to the other
			Vector3 plane1ToPlane2 = plane1Position - plane2Position;
			float t = Vector3.Dot(plane1Normal, plane1ToPlane2) / numerator;
			linePoint = plane2Position + t * ldir;
			return true;
		}

		return false;
	}


	public static float TimeToOpponentStrike(GameEntity ballEntity, GameEntity opponentEntity)
	{
		Vector2 ballVelocityXZ = ballEntity.flightState.Trajectory().VelocityAtTime(ballEntity.ball.ParametricTime).To2d();
		Vector2 ballPositionXZ = ballEntity.flightState.Trajectory().PositionAtTime(ballEntity.ball.ParametricTime).To2d();
		
		// The 2D values widen to Vector3 with z = 0, so the projection runs in the plane of the
		// two 2D components.
		Ray ballVelocityRay = new Ray(ballPositionXZ, ballVelocityXZ);
		Vector2 closestPosAtPlayerFeet = (Vector2)ClosestPointBetweenPointAndRay(opponentEntity.position.Position.To2d(), ballVelocityRay);
		// The strike point is taken at a fixed height of 1.0 above the projected foot position.
		// The answer is whatever time the trajectory reports for that point.
		float estimatedTimeOfOpponentStrike = ballEntity.flightState.Trajectory()
				.TimeAtPosition(new Vector3(closestPosAtPlayerFeet.x, 1.0f, closestPosAtPlayerFeet.y),
					ballEntity.ball.ParametricTime, ballEntity.flightState.Trajectory().TimeTillBallOutOfGame());

		return estimatedTimeOfOpponentStrike;
	}
}
