/*
 * Randomizes where a stroke lands around an intended target and turns that point into an initial
 * ball velocity. The two public entry points differ only in how the spread comes from
 * GameplayParameters; both cap the sampled distance at twice that spread and hand off to one
 * shared routine. That routine picks a random distance and direction, pulls an out-of-bounds
 * result back inside the inbounds rectangle by searching arcs of a circle around the target, then
 * fills an AimComponent plus a record of the random values used. Every step draws from
 * UnityEngine.Random, so results follow that global generator's state.
 */
using System.Collections.Generic;
using UnityEngine;

public class PolarStrokeRandomIntersectionStrategy
{
    private GameplayParameters _configParameters;

    public PolarStrokeRandomIntersectionStrategy(GameplayParameters configParameters)
    {
        _configParameters = configParameters;
    }

    /// <summary>
    /// Spread grows with the speed multiplier: e.g. a score term of 0.5 and a multiplier of 1.5
    /// give standard deviation 0.75 and a cap of 1.5.
    /// </summary>
    public PolarRandomizedAim RandomInitialVelocityDependOnStrokeSpeed(TrajectoryMath.WorldConstants constants, float ballScore, float normalizedInputSpeed, Vector3 strokePoint, Vector3 targetPosition, float timeToLand, Rect inboundsRect)
    {
        float radialError                       = _configParameters.RadialErrorWithScoreTerm(ballScore);
        float standardDeviation                 =  _configParameters.RadialStdDevErrorMultiplierWithInputNormalizedSpeed(normalizedInputSpeed) * radialError;
        float clampValue                        = 2 * standardDeviation;
        return RandomInitialVelocityInternal(constants, standardDeviation, strokePoint, targetPosition, timeToLand, inboundsRect, clampValue);
    }

    /// <summary>
    /// Ignores input speed: the score term alone is the standard deviation, so equal scores always
    /// give equal spread.
    /// </summary>
    public PolarRandomizedAim RandomInitialVelocityUniform(TrajectoryMath.WorldConstants constants, float ballScore, Vector3 strokePoint, Vector3 targetPosition, float timeToLand, Rect inboundsRect)
    {
        float standardDeviation                  = _configParameters.RadialErrorWithScoreTerm(ballScore);
        float clampValue                        = 2 * standardDeviation;
        return RandomInitialVelocityInternal(constants, standardDeviation, strokePoint, targetPosition, timeToLand, inboundsRect, clampValue);
    }

    private PolarRandomizedAim RandomInitialVelocityInternal(TrajectoryMath.WorldConstants constants, float standardDeviation, Vector3 strokePoint, Vector3 targetPosition, float timeToLand, Rect inboundsRect, float clampValue)
    {
        float rand                              = UnityEngine.Random.Range(0.01f, 1f);
        float radialError                       = AimUtil.GetXForCDF(standardDeviation, rand, 10);
        // Caps the sampled distance at the caller's clamp, which both public methods set to twice
        // the standard deviation.
        radialError                             = Mathf.Min(clampValue, radialError);
        Vector2 randomDirection                 = radialError * UnityEngine.Random.insideUnitCircle.normalized;

        Vector3 aimPosition         = targetPosition + randomDirection.To3d();
        // Only an aim outside the rectangle is moved; the search circle uses radius 2σ, the same
        // value as the clamp.
        if(!inboundsRect.Contains(aimPosition.To2d()))
        {
            float maxRadius                         = 2 * standardDeviation;
            aimPosition                             = MakeIntersect(maxRadius, targetPosition, inboundsRect, aimPosition);
        }
        var aim = new AimComponent
        {
            AimDirection        = aimPosition - strokePoint,
            TimeToLand          = timeToLand,
            StrokeVelocity      = TrajectoryMath.GetWorldSpaceInitialVelocity(constants, strokePoint, aimPosition, timeToLand),
            TargetPosition = aimPosition
        };
        // Zeroed after StrokeVelocity is computed, so the velocity still uses the full 3D
        // positions while AimDirection keeps only its x and z.
        aim.AimDirection.y = 0;
        var randomPolar = new RandomPolarInputTypeComponent();
        randomPolar.C = standardDeviation;
        randomPolar.Rand = rand;
        randomPolar.RadialError = radialError;
        // The reference vector is Vector2.up when strokePoint.z is negative and Vector2.down
        // otherwise, so the angle's zero flips with the sign of strokePoint.z.
        randomPolar.SignedAngleFromForwardDirection = Vector2.SignedAngle(randomDirection, Vector2.up * (strokePoint.z < 0 ? 1 : -1));
        return new PolarRandomizedAim(aim, randomPolar);
    }

    private Vector3              MakeIntersect(float radius, Vector3 circleCenter,Rect inbounds, Vector3 initialSorted)
    {
        List<GeometryUtil.Intersection> rectCircleIntersections   = GeometryUtil.RectCircleIntersection(circleCenter.To2d(), radius, inbounds);
        return ResortPoint(radius, circleCenter.To2d(), inbounds, initialSorted.To2d(), rectCircleIntersections).To3d();
    }

    /// <summary>
    /// With no circle–rectangle intersections the out-of-bounds point is returned unchanged; with
    /// exactly one, that intersection point is used.
    /// </summary>
    private Vector2 ResortPoint(float radius, Vector2 circleCenter, Rect inbounds, Vector2 initialSorted, List<GeometryUtil.Intersection> rectCircleIntersections)
    {
        Vector2 finalPoint = initialSorted;
        if (rectCircleIntersections.Count == 1)
        {
            finalPoint = rectCircleIntersections[0].Point;
        }
        else if(rectCircleIntersections.Count > 0)
        {
            // Tries each pair of neighbouring intersections, wrapping the last back to the first:
            // a random angle between them along the shorter arc (degrees, hence Deg2Rad), the
            // circle point at that angle, and the rectangle crossings of the line from that point
            // to the center.
            for (int i = 0; i < rectCircleIntersections.Count; i++)
            {
                int next                            = (i + 1) % rectCircleIntersections.Count;
                float  lerpT                        = UnityEngine.Random.value;
                float  lerped                       = Mathf.LerpAngle(rectCircleIntersections[i].Angle, rectCircleIntersections[next].Angle, lerpT);
                Vector2 point                       = circleCenter + radius * new Vector2(Mathf.Cos(lerped * Mathf.Deg2Rad), Mathf.Sin(lerped * Mathf.Deg2Rad));
                List<Vector2> rectLineIntersections = GeometryUtil.RectLineIntersection(inbounds, point, circleCenter);
                // A segment needs two endpoints: with the center inside, the center fills in for
                // missing crossings and the circle point for a second one; with the center
                // outside, a pair with no crossing is skipped and a single crossing is joined to
                // the circle point.
                if (inbounds.Contains(circleCenter))
                {
                    if (rectLineIntersections.Count == 0)
                    {
                        rectLineIntersections.Add(circleCenter);
                        rectLineIntersections.Add(point);
                    }
                    else if (rectLineIntersections.Count == 1)
                    {
                        rectLineIntersections.Add(circleCenter);
                    }
                }
                else
                {
                    if(rectLineIntersections.Count == 0)
                    {
                        continue;
                    }
                    if (rectLineIntersections.Count == 1)
                    {
                        rectLineIntersections.Add(point);
                    }
                }

                var lerpLine                = UnityEngine.Random.value;
                // Uses the first two entries; Rect.Contains excludes the max edges, so a point
                // landing exactly on the right or top border fails and the next pair is tried, and
                // if none succeeds the original point is kept.
                Vector2 interpolatedPoint   = (1 - lerpLine) * rectLineIntersections[0] + lerpLine * rectLineIntersections[1];
                if (inbounds.Contains(interpolatedPoint))
                {
                    finalPoint = interpolatedPoint;
                    break;
                }              
            }
        }
        return finalPoint;
    }
}

/// <summary>
/// Pairs the chosen aim with the random values that produced it so callers get both from one
/// return.
/// </summary>
public struct PolarRandomizedAim
{
    public AimComponent Aim;
    public RandomPolarInputTypeComponent RandomPolar;
    public PolarRandomizedAim(AimComponent aim, RandomPolarInputTypeComponent randomPolar)
    {
        Aim = aim;
        RandomPolar = randomPolar;
    }
}
