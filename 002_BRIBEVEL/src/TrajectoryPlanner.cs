/*
 * Plans trajectories under the stored WorldConstants. For a targeted request, it builds a
 * PlaneBasis from the terminal velocity and both points, maps the target into that two-dimensional
 * principal space, and Newton-solves for the reciprocal of the flight time. It then passes the
 * time to TrajectoryMath to get a world velocity. For a forward request, it solves a quadratic for
 * when the height reaches zero and evaluates the position at that time. Build the planner through
 * its constructor, because a default planner has zeroed constants.
 */
using UnityEngine;

public partial struct TrajectoryPlanner {
    public partial struct InitialStateWithTarget {
        public InitialStateWithTarget(Vector3 initialPosition, Vector3 targetPosition, float speedMagnitude) {
            this.initialPosition = initialPosition;
            this.targetPosition = targetPosition;
            this.speedMagnitude = speedMagnitude;
        }
    }
    public partial struct InitialStateWithDirection {
        public InitialStateWithDirection(Vector3 initialPosition, Vector3 initialVelocity) {
            this.initialPosition = initialPosition;
            this.initialVelocity = initialVelocity;
        }
    }
    /// <summary>
    /// WorldConstants is a struct, so later edits to the caller's copy do not reach the planner.
    /// </summary>
    public TrajectoryPlanner(TrajectoryMath.WorldConstants constants) {
        _constants = constants;
    }
    /// <summary>
    /// highArc picks the steeper solution. On failure, success stays false and the result is
    /// Vector3.zero. The solver signals failure by returning 0, which the positive-time test
    /// rejects.
    /// </summary>
    public Vector3 CalculateInitialVelocityToReachTarget(InitialStateWithTarget initialState, bool highArc, out bool success) {
        success = false;
        Vector3 result = Vector3.zero;

        TrajectoryMath.PlaneBasis plane =
            TrajectoryMath.SetBitangentOrthonormalAxis(_constants.TerminalVelocity,
                                                       initialState.initialPosition,
                                                       initialState.targetPosition);
        Vector2 principalTargetPosition =
            TrajectoryMath.WorldToPrincipalPosition(initialState.targetPosition, initialState.initialPosition, plane);

        float timeToTarget =
            GetTimeToTargetRGivenInitialSpeedSPrincipalSpace(_constants.K,
                                                             _constants.TerminalVelocity.magnitude,
                                                             principalTargetPosition.x,
                                                             principalTargetPosition.y,
                                                             initialState.speedMagnitude,
                                                             highArc);
        if (timeToTarget > 0) {
            success = true;
            result =
                TrajectoryMath.GetWorldSpaceInitialVelocity(_constants,
                        initialState.initialPosition,
                        initialState.targetPosition,
                        timeToTarget);
        }

        return result;
    }

    /// <summary>
    /// Starts from the low-arc time at the given speed, which is 0 if the target is unreachable,
    /// and passes it to MakeSafeShot with the net height, 0.01f and 500. That start time uses
    /// _constants, while MakeSafeShot receives the constants argument, so the two can differ.
    /// </summary>
    public float CalculateMinTimeToLandToReachTarget(TrajectoryMath.WorldConstants constants, InitialStateWithTarget initialState, float netHeight) {
        float minimalEffortTime = CalculateTimeToLandToReachTarget(initialState, false);
        minimalEffortTime = TrajectoryMath.MakeSafeShot(initialState.initialPosition, initialState.targetPosition, netHeight, constants, minimalEffortTime, 0.01f, 500);


        return minimalEffortTime;
    }
    private float CalculateTimeToLandToReachTarget(InitialStateWithTarget initialState, bool highArc) {
        TrajectoryMath.PlaneBasis plane = TrajectoryMath.SetBitangentOrthonormalAxis(_constants.TerminalVelocity, initialState.initialPosition, initialState.targetPosition);
        Vector2 principalTargetPosition = TrajectoryMath.WorldToPrincipalPosition(initialState.targetPosition, initialState.initialPosition, plane);
        return GetTimeToTargetRGivenInitialSpeedSPrincipalSpace(_constants.K, _constants.TerminalVelocity.magnitude, principalTargetPosition.x, principalTargetPosition.y, initialState.speedMagnitude, highArc);
    }

    /// <summary>
    /// Uses the solver that takes no speed, so the result depends only on the two positions and the
    /// constants.
    /// </summary>
    private float CalculateMinimalEffortTimeToLandToReachTarget(Vector3 initialPosition, Vector3 targetPosition) {
        TrajectoryMath.PlaneBasis plane = TrajectoryMath.SetBitangentOrthonormalAxis(_constants.TerminalVelocity, initialPosition, targetPosition);
        Vector2 principalTargetPosition = TrajectoryMath.WorldToPrincipalPosition(targetPosition, initialPosition, plane);
        return GetTimeToTargetRWithMinimalInitialSpeed(_constants.K, _constants.TerminalVelocity.magnitude, principalTargetPosition.x, principalTargetPosition.y);
    }

    /// <summary>
    /// If the height never reaches zero, the discriminant is negative, so the time, and with it the
    /// position, is NaN.
    /// </summary>
    public Vector3 CalculateTargetPosition(InitialStateWithDirection inputState) {
        float timeToGround = GetTimeToReachTheGround(inputState.initialPosition.y, inputState.initialVelocity.y);
        return TrajectoryMath.WorldSpacePositionAtTime(_constants, inputState.initialPosition, inputState.initialVelocity, timeToGround);

    }
    /// <summary>
    /// For example, radians_p of π/4 and speed 10 give about 7.07 on each principal axis before
    /// mapping to world space.
    /// </summary>
    public Vector3 GetWorldVelocity(float radians_p, float speed, TrajectoryMath.PlaneBasis plane) {
        float v0x_p = speed * Mathf.Cos(radians_p);
        float v0y_p = speed * Mathf.Sin(radians_p);

        return TrajectoryMath.PrincipalToWorldVelocity(v0x_p, v0y_p, plane);
    }

    /// <summary>
    /// Solves a·t² + b·t + c = 0 with a = K·TerminalVelocity.y, b = v0y + K·p0y and c = p0y, taking
    /// the root (−b − √disc)/2a. For example, K 0.25, TerminalVelocity.y −20, p0y 2 and v0y 5 give
    /// a = −5, b = 5.5 and c = 2, so the discriminant is 70.25 and t ≈ 1.39.
    /// </summary>
    float GetTimeToReachTheGround(float p0y_w, float v0y_w) {
        float a = _constants.K * _constants.TerminalVelocity.y;
        float b = v0y_w + _constants.K * p0y_w;
        float c = p0y_w;

        return (-b - Mathf.Sqrt(b * b - 4 * a * c)) / (2 * a);
    }

    /// <summary>
    /// Newton-solves f(t) = c1·t⁴ + c2·t³ + c3·t + p², where c1 = −r², c2 = −k·r², c3 = k·p·rY and
    /// p = k·vInfinity. Each Horner pass leaves f in x and f' in y. t is a reciprocal time, so the
    /// method returns 1/t, or 0 if t is not positive.
    /// </summary>
    float GetTimeToTargetRWithMinimalInitialSpeed(double k, double vInfinity, double rX, double rY) {
        double p = k * vInfinity;
        double rSquared = rX * rX + rY * rY;
        double c1 = -rSquared;
        double c2 = c1 * k;
        double c3 = k * p * rY;

        double p2 = p * p;
        double slope = 1e6;
        double y;
        double ratio = 0;
        double x = 0;


        // For k 0.25, vInfinity 20 and r (10, 0), the seed is √(5/10) ≈ 0.71. For a target below
        // the start, the seed is capped at −vInfinity/rY.
        double t = /*initial guess*/Mathf.Sqrt((float)(p / Mathf.Sqrt((float)rSquared)));
        if (rY < 0) {
            /*Use tangent line for smoother convergence*/
            t = Mathf.Min((float)t, (float)(-vInfinity / rY));
        }
        // Takes up to 10 steps of 1.9 times the Newton step, continuing only while f and f' are
        // both negative.
        for (int i = 0; i < 10; ++i) {
            y = c1 * t;
            x = y + c2;
            y += x;
            x *= t; y = y * t + x;
            x = x * t + c3; y = y * t + x;
            x = x * t + p2; /*now x=f(t) and y=f'(t), but both are scaled by t^2*/
            if (!(x < 0 && y < 0)) {
                break;
            }
            ratio = x / y;
            t -= 1.9 * ratio; /*initially dampen next move for stability*/
        }

        //second half of iterations are performed without dampening
        t += 0.9 * ratio;
        // The line above turns the last damped step into a full step. Plain Newton steps then
        // follow while the step exceeds t/1e6, at most 10 of them. If the first loop stopped on
        // its first pass, ratio is 0 and this loop is skipped.
        for (int i = 0; ratio * slope > t && i < 10; t -= ratio, ++i) {
            y = c1 * t;
            x = y + c2;
            y += x;
            x *= t; y = y * t + x;
            x = x * t + c3; y = y * t + x;
            x = x * t + p2; /*now x=f(t) and y=f'(t), but both are scaled by t^2*/
            ratio = x / y;
        }

        return (float)(t > 0 ? 1f / t : 0);
    }

    /// <summary>
    /// Newton-solves h(t) = r²t³ + 2k·r²t² + c1·t + c2 + p2/t, where c1 = k²r² + 2k·vInfinity·rY −
    /// s², c2 = 2k²·vInfinity·rY and p2 = (k·vInfinity)². Each pass leaves t²·h in x and t²·h' in
    /// tCDotT, so x/tCDotT is the Newton step. The method returns 1/t, or 0.
    /// </summary>
    float GetTimeToTargetRGivenInitialSpeedSPrincipalSpace(float k, float vInfinity, float rX, float rY, float s, bool highArc) {
        float kRx = k * rX;
        float kRy = k * rY;
        float kRxSquared = kRx * kRx;
        float sSquared = s * s;
        float pvr = vInfinity * (kRy + kRy);
        float kSvInf = k * vInfinity;
        float rSquared = rX * rX + rY * rY;
        float pkR = (k + k) * rSquared;
        float c1 = kRxSquared + kRy * kRy + pvr - sSquared;
        float c2 = pvr * k;
        float p2 = kSvInf * kSvInf;
        float slope = 1e6f;

        float t = sSquared - kRxSquared;
        float tCDotT, c6, ratio = 0;
        float x = 0;
        int i;

        // Negating slope makes both loops require a negative h' and flips the stopping test. If s
        // < |k·rX|, the square root gives NaN here and in the next branch, so the first loop
        // breaks at once and the method returns 0.
        if (highArc) {
            t = (Mathf.Sqrt(t) - kRy);
            c6 = t * t - (pvr + pvr);
            t = (kSvInf + kSvInf) / (t + Mathf.Sqrt(c6));
            slope = -slope; /*flip inequality sign in convergence test*/
        } else if (rY < 0) {
            t = (-Mathf.Sqrt(t) - kRy);
            c6 = t * t - (pvr + pvr);
            t = (t - Mathf.Sqrt(c6)) / (rY + rY);
            t = Mathf.Min(s / rX - k, t); /*use tangent for smoother convergence*/
        } else {
            t = s / Mathf.Sqrt(rSquared) - k; /*initial guess*/
        }

        // Takes up to 12 damped steps while t > 0, h' has the same sign as slope, and h > 0. The
        // counter i carries into the second loop, so the two loops share 12 passes, and an
        // exhausted first loop leads straight to returning 0.
        for (i = 0; i < 12; ++i) {
            tCDotT = rSquared * t;
            x = tCDotT + pkR;
            tCDotT += x;
            x = x * t + c1;
            tCDotT = tCDotT * t + x;
            x = x * t + c2;
            x = (x * t + p2) * t;
            tCDotT = tCDotT * t * t - p2; /*now x=f(t) and tCDotT=f'(t), and both are scaled by t^3*/
            if (!(t > 0) || !((tCDotT * slope) > 0) || !(x > 0)) {
                break;
            }
            ratio = x / tCDotT;
            t -= 1.9f * ratio; /*initially dampen next move to help convergence*/
        }

        //second half of iterations are performed without dampening
        t += 0.9f * ratio;

        for (; t > 0 && i < 12; ++i) {
            tCDotT = rSquared * t;
            x = tCDotT + pkR;
            tCDotT += x;
            x = x * t + c1;
            tCDotT = tCDotT * t + x;
            x = x * t + c2;
            x = (x * t + p2) * t;
            tCDotT = tCDotT * t * t - p2;
            ratio = x / tCDotT;
            t -= ratio;
            // A derivative with the wrong sign for this arc ends the search, and the method
            // returns 0.
            if (!((tCDotT * slope) > 0)) {
                /*time is only valid if f(t)*f'(t) is positive*/
                break;
            }
            // The search has converged when the step is below t/1e6 (above −t/1e6 for the high
            // arc) and t is still positive.
            if (ratio * slope < t && t > 0) {
                return 1 / t;
            }
        }

        return 0f;
    }
}
