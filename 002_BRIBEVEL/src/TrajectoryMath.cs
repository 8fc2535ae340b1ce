/*
 * Gives closed-form ball flight with a drag term of the form 1/(1+K t). Position is p0 + (v0 + K t
 * vT) t/(1+K t), where vT is the terminal velocity and K comes from WorldConstants. The functions
 * solve for landing time, for the launch velocity that reaches a target at a given time, for the
 * time the ball crosses z=0, and for whether the ball's height there beats the net. A plane basis,
 * with y opposite terminal velocity and x the part of a vector perpendicular to it, turns 3D
 * motion into 2D x/y formulas and back. MakeSafeShot chains these, lengthening the flight time
 * until the shot clears the net.
 */
using UnityEngine;

public static partial class TrajectoryMath
{
    public static Vector3 WorldSpacePositionAtTime(WorldConstants constants, Vector3 initialPosition_w, Vector3 initialVelocity_w, float time)
    {
        Vector3 finalPos = initialPosition_w + (initialVelocity_w + constants.K * time * constants.TerminalVelocity) * time / (1 + constants.K * time);
        // Only y is clamped, so values below 0.001 snap to 0; x and z keep following the formula
        // past the landing time.
        if (finalPos.y < 0.001f) finalPos.y = 0.0f;
        return finalPos;
    }

    public static Vector3 WorldSpaceVelocityAtTime(WorldConstants constants, Vector3 initialVelocity_w, float time)
    {
        float denom = constants.K * time + 1;
        // This is the time derivative of the position: (v0 + K t(2 + K t) vT)/(1+K t)². At t=0 it
        // returns v0, and as t grows it tends to vT.
        return (initialVelocity_w + constants.K * time * (1f + denom) * constants.TerminalVelocity) / denom / denom;
    }

    public static Vector3 GetWorldSpaceInitialVelocity(WorldConstants constants, Vector3 initialPosition_w, Vector3 targetPosition_w, float timeToLand)
    {
        // Solving p = p0 + (v0 + K t vT) t/(1+K t) for v0 gives (p-p0)(1+K t)/t - K t vT, which
        // expands to this expression; timeToLand must be non-zero.
        return constants.K * (targetPosition_w - initialPosition_w - constants.TerminalVelocity * timeToLand) +
            (targetPosition_w - initialPosition_w) / timeToLand;
    }

    public static float NetCrossTime(Vector3 initialPosition, Vector3 initialVelocity_w, WorldConstants constants)
    {
        float k = constants.K;
        //always cross the net on z coordinate 0.0f
        float netX = GetXAxisIntersectionX(initialVelocity_w, initialPosition);
        Vector3 intersection = new Vector3(netX, 0.0f, 0.0f);
        // Zeroing y keeps the distance to the crossing point horizontal.
        initialPosition.y = 0.0f;
        float distanceXToNet = (intersection - initialPosition).magnitude;
        //after the ball falls straight down on y axis, the decision of whether the ball hits the net or not in this model is made
        PlaneBasis plane = SetBitangentOrthonormalAxis(constants.TerminalVelocity, initialVelocity_w);
        Vector2 velocity_p = WorldToPrincipalVelocity(initialVelocity_w, plane);
        // Solves x = v0x t/(1+K t) for t, giving t = x/(v0x - K x); e.g. x=10, v0x=20, K=0.5 gives
        // 10/15 ≈ 0.67. When v0x ≤ K x the result is negative or infinite, since x only approaches
        // v0x/K.
        return (distanceXToNet) / (velocity_p.x - k * distanceXToNet);
    }

    public static float GetXAxisIntersectionX(Vector3 strokeDirection, Vector3 ballPosition)
    {
        float x0 = ballPosition.x;
        float y0 = ballPosition.z;
        float x1 = x0 + strokeDirection.x;
        float y1 = y0 + strokeDirection.z;
        float x = 0.0f;
        // Intersects the line through the ball and ball+direction in the x–z plane with z = 0;
        // e.g. ball (2, -10) with direction (1, 5) gives (2·-5 + 10·3)/5 = 4. With no change in z,
        // the line is parallel to the net and x stays 0.
        if ((y1 - y0) != 0.0f)
        {
            x = (x0 * y1 - y0 * x1) / (y1 - y0);
        }
        return x;
    }

    public static bool ShotClearsNetWorldSpace(WorldConstants constants, Vector3 initialPosition_w, float tnet, float netHeight, float initialVelY)
    {
        float k = constants.K;
        // This is the y component of the position formula evaluated at tnet.
        return initialPosition_w.y + (initialVelY * tnet + k * tnet * tnet * constants.TerminalVelocity.y) / (1 + k * tnet) > netHeight;
    }

    //lifting an initial velocity to try to make a safe shot
    public static float MakeSafeShot(Vector3 initialPos, Vector3 targetPos, float netHeight, WorldConstants constants, float tSeed = 0.01f, float tStep = 0.01f, int maxIterations = 500)
    {
        Vector3 initialVelocity;
        float tnet;
        float time = tSeed;
        // Starting at -1 makes the first pass iteration 0; the first time tried is tSeed + tStep.
        int iterations = -1;
        do
        {
            iterations++;
            // Longer flight times give higher arcs. The loop stops when the shot clears the net or
            // after maxIterations, and it returns the last time even if the shot still does not
            // clear.
            time += tStep;
            initialVelocity = GetWorldSpaceInitialVelocity(constants, initialPos, targetPos, time);
            tnet = NetCrossTime(initialPos, initialVelocity, constants);
        }
        while (!ShotClearsNetWorldSpace(constants, initialPos, tnet, netHeight, initialVelocity.y) && iterations < maxIterations);
        return time;
    }

    //creates the new basis on the plane created by vector pointing to landing position and the vector z in world coordinates, good results for net crossing calculations, and for reconstructing coordinates on world space
    public static PlaneBasis SetBitangentOrthonormalAxis(Vector3 terminalVelocity, Vector3 initialPos_w, Vector3 targetPos_w)
    {
        Vector3 totalWorldSpaceDistance = targetPos_w - initialPos_w;
        return SetBitangentOrthonormalAxis(terminalVelocity, totalWorldSpaceDistance);
    }

    public static PlaneBasis SetBitangentOrthonormalAxis(Vector3 terminalVelocity, Vector3 initialVelocity_w)
    {
        PlaneBasis basis = new PlaneBasis();
        Vector3 totalWorldSpaceDistance = initialVelocity_w;
        // yAxis points against terminal velocity, so terminal velocity must be non-zero.
        basis.yAxis = -terminalVelocity / terminalVelocity.magnitude;
        // Removes the component along yAxis; the input must not be parallel to terminal velocity,
        // or the normalization below divides by zero.
        basis.xAxis = totalWorldSpaceDistance - Vector3.Dot(totalWorldSpaceDistance, basis.yAxis) * basis.yAxis;
        basis.xAxis /= basis.xAxis.magnitude;
        return basis;
    }


    public static float XPositionPrincipalSpaceAtTime(float k, float v0x_p, float t)
    {
        return v0x_p * t / (1f + k * t);
    }

    public static float YPositionPrincipalSpaceAtTime(float k, float v0y_p, float t, float terminalVelocityMagnitude)
    {
        // This has the same form as world position, with vT written as -|vT| along the up axis.
        return (v0y_p - k * t * terminalVelocityMagnitude) * t / (1f + k * t);
    }

    public static float XVelocityPrincipalSpaceAtTime(float k, float v0x_p, float t)
    {
        float denom = 1f + k * t;
        return v0x_p / (denom * denom);
    }

    public static float YVelocityPrincipalSpaceAtTime(float k, float v0y_p, float terminalVelocityMagnitude, float t)
    {
        float denom = 1f + k * t;
        return (v0y_p - k * t * (1f + denom) * terminalVelocityMagnitude) / (denom * denom);
    }

    public static Vector2 VelocityPrincipalSpaceAtTime(float k, float v0x_p, float v0y_p, float terminalVelocityMagnitude, float t)
    {
        float denom = 1f + k * t;
        float squaredDenom = denom * denom;
        return new Vector2(v0x_p / squaredDenom, (v0y_p - k * t * (1f + denom) * terminalVelocityMagnitude)/ squaredDenom);
    }

    //used to calculate net bounce
    public static float TimeToReachXInPrincipalSpace(WorldConstants constants, float v0x_p, float x_p)
    {
        // Inverts x = v0x t/(1+K t); it is the same relation NetCrossTime uses.
        return x_p / (v0x_p - constants.K * x_p);
    }

    public static float YPositionAtXPositionPrincipalSpace(WorldConstants constants, float x_p, float v0x_p, float v0y_p)
    {
        float k = constants.K;
        // Substitutes t = x/(v0x - K x) into y = t(v0y - K t |vT|)/(1+K t); since t/(1+K t) =
        // x/v0x, this simplifies to the expression returned.
        float terminalVelocityMagnitude = constants.TerminalVelocity.magnitude;
        //used to calculate where the ball will cross the net in the y coordinate
        return (x_p / v0x_p) * (v0y_p + (k * terminalVelocityMagnitude * x_p) / (k * x_p - v0x_p));
    }

    public static Vector2 WorldToPrincipalPosition(Vector3 position_w, Vector3 initialPos_w, PlaneBasis plane)
    {
        Vector3 translated_pos = position_w - initialPos_w;
        // Dot products give the coordinates because both axes are unit length and orthogonal.
        return new Vector2(Vector3.Dot(translated_pos, plane.xAxis), Vector3.Dot(translated_pos, plane.yAxis));
    }

    public static Vector3 PrincipalToWorldPosition(Vector3 initialPosition_w, float x_p, float y_p, PlaneBasis plane)
    {
        return initialPosition_w + x_p * plane.xAxis + y_p * plane.yAxis;
    }

    public static Vector2 WorldToPrincipalVelocity(Vector3 velocity_w, PlaneBasis plane)
    {
        return new Vector2(Vector3.Dot(velocity_w, plane.xAxis), Vector3.Dot(velocity_w, plane.yAxis));
    }

    public static Vector3 PrincipalToWorldVelocity(float vx_p, float vy_p, PlaneBasis plane)
    {
        return vx_p * plane.xAxis + vy_p * plane.yAxis;
    }

    //takes the current velocity and position of the ball to calculate its velocity in x,z direction as it hits the ground 
    public static Vector3 GetVelocityBeforeLanding(Vector3 initialPosition, Vector3 initialVelocity, WorldConstants constants)
    {
        float timeToHit = GetTimeToReachTheGround(constants, initialPosition.y, initialVelocity.y);
        return WorldSpaceVelocityAtTime(constants, initialVelocity, timeToHit);
    }

    public static void GivenInitialVelocitySetupShotData(WorldConstants constants, Vector3 initialPosition_w, Vector3 initialVelocity_w, out float timeToLand, out Vector3 targetPosition_w)
    {
        timeToLand = GetTimeToReachTheGround(constants, initialPosition_w.y, initialVelocity_w.y);
        targetPosition_w = WorldSpacePositionAtTime(constants, initialPosition_w, initialVelocity_w, timeToLand);
    }

    public static void GivenSpeedAndAngleSetupShotData(WorldConstants constants, Vector3 initialPosition_w, float radians_p, float speed, PlaneBasis plane, out float timeToLand, out Vector3 initialVelocity_w, out Vector3 targetPosition_w)
    {
        initialVelocity_w = GivenSpeedAndAngleGetWorldVelocity(radians_p, speed, plane);
        timeToLand = GetTimeToReachTheGround(constants, initialPosition_w.y, initialVelocity_w.y);
        targetPosition_w = WorldSpacePositionAtTime(constants, initialPosition_w, initialVelocity_w, timeToLand);
    }

    public static Vector3 GivenSpeedAndAngleGetWorldVelocity(float radians_p, float speed, PlaneBasis plane)
    {
        // The angle is measured from the plane's x axis toward its up axis; e.g. speed 20 at
        // 0.5236 rad gives 17.32 along x and 10 up.
        float initialXVelocityPrincipalSpace = speed * Mathf.Cos(radians_p);
        float initialYVelocityPrincipalSpace = speed * Mathf.Sin(radians_p);
        return PrincipalToWorldVelocity(initialXVelocityPrincipalSpace, initialYVelocityPrincipalSpace, plane);
    }

    public static float GetTimeToReachTheGround(WorldConstants constants, float p0y_w, float v0y_w)
    {
        float k = constants.K;
        float minus_b = k * constants.TerminalVelocity.y;
        float minus_a = v0y_w + k * p0y_w;
        float f = p0y_w;
        // Setting y(t)=0 gives K vT.y t² + (v0y + K p0y) t + p0y = 0, and the variable names hold
        // the negated quadratic terms. When K vT.y < 0 and p0y > 0, this root is the positive
        // landing time; K = 0 divides by zero.
        return (-minus_a - Mathf.Sqrt(minus_a * minus_a - 4 * minus_b * f)) / (2 * minus_b);
    }
}
