/*
 * Decides from a ball's elliptical mark whether the ball landed inside a court rectangle, or
 * whether a miss came within a distance of a line. Both public checks first reject a center on the
 * other side of y = 0 from the rectangle, then deal with a center inside it. Otherwise they move
 * each of the four boundary lines into a frame centered on the mark and rotated so Q runs along
 * Alignment. The mark is then tested only against the lines the center lies beyond: both lines of
 * a corner when it is past a corner, otherwise the one line.
 */
using UnityEngine;

public static class OfficialReview
{
    /// <summary>
    /// A mark on the ground. Position is its center. Alignment is a direction whose angle alone is
    /// used, through Atan2, and the Q semi-axis lies along it. P is the semi-axis across it, as in
    /// u²/P² + v²/Q² = 1 in the rotated frame.
    /// </summary>
    public struct BallEllipse
    {
        public BallEllipse(Vector2 alignment, Vector2 position, float p, float q)
        {
            Alignment = alignment;
            Position = position;
            P = p;
            Q = q;
        }

        public Vector2 Alignment;
        public Vector2 Position;
        public float P;
        public float Q;
    }

    /// <summary>
    /// True when the mark touches inbounds. An inside center counts at once. An outside center
    /// counts only if the ellipse crosses every boundary line the center is past, within that
    /// side's span of the rectangle.
    /// </summary>
    public static bool BallLandedInsideCourt(BallEllipse ballEllipse, Rect inbounds)
    {
        var (a, b, c, d) = (ballEllipse.Alignment, ballEllipse.Position, ballEllipse.P, ballEllipse.Q);

        // A center across y = 0 from the rectangle's center is out however large the mark is.
        if (BallCenterOnOppositeHalfCourt(b, inbounds))
        {
            return false;
        }

        if (BallInsideInbounds(b, inbounds))
        {
            return true;
        }

        // Each boundary is written as A·x + B·y + C = 0 in world space, e.g. the left line is 1·x
        // + 0·y − xMin = 0.
        var (lA, lB, lC) = (1.0f, 0.0f, -inbounds.xMin);
        var (rA, rB, rC) = (1.0f, 0.0f, -inbounds.xMax);
        var (bA, bB, bC) = (0.0f, 1.0f, -inbounds.yMin);
        var (uA, uB, uC) = (0.0f, 1.0f, -inbounds.yMax);

        float left_m = default, left_n = default, right_m = default, right_n = default, up_m = default, up_n = default, bottom_m = default, bottom_n = default;

        // theta and its sin and cos are computed once and shared, so the back-rotation in the
        // intersection helpers matches the frame the lines were moved into.
        FindRotationAngle(a, out var theta);
        float sin = Mathf.Sin(theta), cos = Mathf.Cos(theta);

        LineFromWorldSpaceToElipseSpace(lA, lB, lC, theta, b.x, b.y, out left_m, out left_n);
        LineFromWorldSpaceToElipseSpace(rA, rB, rC, theta, b.x, b.y, out right_m, out right_n);
        LineFromWorldSpaceToElipseSpace(uA, uB, uC, theta, b.x, b.y, out up_m, out up_n);
        LineFromWorldSpaceToElipseSpace(bA, bB, bC, theta, b.x, b.y, out bottom_m, out bottom_n);

        var leftIntersect = IntersectionWithVerticalCourtLine(c, d, left_m, left_n, b.x, b.y, sin, cos, lC, inbounds);
        var rightIntersect = IntersectionWithVerticalCourtLine(c, d, right_m, right_n, b.x, b.y, sin, cos, rC, inbounds);
        var upIntersect = IntersectionWithHorizontalCourtLine(c, d, up_m, up_n, b.x, b.y, sin, cos, inbounds);
        var bottomIntersect = IntersectionWithHorizontalCourtLine(c, d, bottom_m, bottom_n, b.x, b.y, sin, cos, inbounds);

        // A ball exactly on an edge counts as beyond it. Since Contains already failed, at least
        // one flag is set for finite coordinates.
        var ballIsLeft = b.x <= inbounds.xMin;
        var ballIsRight = b.x >= inbounds.xMax;
        var ballIsDown = b.y <= inbounds.yMin;
        var ballIsUp = b.y >= inbounds.yMax;

        // Past a corner the mark must reach both lines of that corner. The corner cases come first
        // so the single-side checks below don't take them.
        if (ballIsRight && ballIsUp) return rightIntersect && upIntersect;
        if (ballIsLeft && ballIsUp) return leftIntersect && upIntersect;
        if (ballIsLeft && ballIsDown) return leftIntersect && bottomIntersect;
        if (ballIsRight && ballIsDown) return rightIntersect && bottomIntersect;
        if (ballIsRight) return rightIntersect;
        if (ballIsUp) return upIntersect;
        if (ballIsLeft) return leftIntersect;
        if (ballIsDown) return bottomIntersect;

        return false;
    }

    /// <summary>
    /// Same pipeline as BallLandedInsideCourt, but reports a near miss. It returns false for an
    /// inside center, otherwise true when each relevant line passes within epsilon of the ellipse.
    /// </summary>
    public static bool CloseToLine(BallEllipse ballEllipse, Rect inbounds, float epsilon)
    {
        var (a, c, d) = (ballEllipse.Alignment, ballEllipse.P, ballEllipse.Q);
        var b = ballEllipse.Position;        

        if (BallCenterOnOppositeHalfCourt(b, inbounds))
        {
            return false;
        }

        if (BallInsideInbounds(b, inbounds))
        {
            return false;
        }

        var (lA, lB, lC) = (1.0f, 0.0f, -inbounds.xMin);
        var (rA, rB, rC) = (1.0f, 0.0f, -inbounds.xMax);
        var (bA, bB, bC) = (0.0f, 1.0f, -inbounds.yMin);
        var (uA, uB, uC) = (0.0f, 1.0f, -inbounds.yMax);

        float left_m = default, left_n = default, right_m = default, right_n = default, up_m = default, up_n = default, bottom_m = default, bottom_n = default;

        FindRotationAngle(a, out var theta);
        float sin = Mathf.Sin(theta), cos = Mathf.Cos(theta);

        LineFromWorldSpaceToElipseSpace(lA, lB, lC, theta, b.x, b.y, out left_m, out left_n);
        LineFromWorldSpaceToElipseSpace(rA, rB, rC, theta, b.x, b.y, out right_m, out right_n);
        LineFromWorldSpaceToElipseSpace(uA, uB, uC, theta, b.x, b.y, out up_m, out up_n);
        LineFromWorldSpaceToElipseSpace(bA, bB, bC, theta, b.x, b.y, out bottom_m, out bottom_n);

        // Only b.x is passed; the center's y affects the result only through each line's offset n.
        var leftClose = EllipseLineDistanceThreshold(left_m, left_n, c, d, epsilon, b.x, inbounds);
        var rightClose = EllipseLineDistanceThreshold(right_m, right_n, c, d, epsilon, b.x, inbounds);
        var upClose = EllipseLineDistanceThreshold(up_m, up_n, c, d, epsilon, b.x, inbounds);
        var bottomClose = EllipseLineDistanceThreshold(bottom_m, bottom_n, c, d, epsilon, b.x, inbounds);

        var ballIsLeft = b.x <= inbounds.xMin;
        var ballIsRight = b.x >= inbounds.xMax;
        var ballIsDown = b.y <= inbounds.yMin;
        var ballIsUp = b.y >= inbounds.yMax;

        if (ballIsRight && ballIsUp) return rightClose && upClose;
        if (ballIsLeft && ballIsUp) return leftClose && upClose;
        if (ballIsLeft && ballIsDown) return leftClose && bottomClose;
        if (ballIsRight && ballIsDown) return rightClose && bottomClose;
        if (ballIsRight) return rightClose;
        if (ballIsUp) return upClose;
        if (ballIsLeft) return leftClose;
        if (ballIsDown) return bottomClose;

        return false;
    }

    static bool BallInsideInbounds(Vector2 ballPosition, Rect inbounds)
    {
        return inbounds.Contains(ballPosition);
    }

    /// <summary>
    /// Treats y = 0 as the dividing line. E.g. a rect center y of 5.9 and a ball y of −0.3 give a
    /// negative product, so true. A zero on either side gives 0, so false.
    /// </summary>
    static bool BallCenterOnOppositeHalfCourt(Vector2 ballPosition, Rect inbounds)
    {
        var net = inbounds.center.y;

        return ballPosition.y * net < 0;
    }

    /// <summary>
    /// Turns Alignment's angle into the frame rotation by subtracting 90 degrees, except that
    /// angles between −180 and −90 degrees get 270 added instead. E.g. (0, 1) gives π/2 → 0, so the
    /// frame matches world axes; (−1, −1) gives −3π/4 → 3π/4.
    /// </summary>
    static void FindRotationAngle(Vector2 direction, out float theta)
    {
        float angle = Mathf.Atan2(direction.y, direction.x);

        if (-Mathf.PI < angle && angle < -Mathf.PI / 2f)
        {
            angle += 3f * Mathf.PI / 2f;
        }
        else
        {
            angle -= Mathf.PI / 2f;
        }

        theta = angle;
    }

    /// <summary>
    /// Substitutes x = xc + cos·u − sin·v and y = yc + sin·u + cos·v into a·x + b·y + c = 0, then
    /// solves for v = m·u + n. E.g. theta 0 with the left line (1, 0, −xMin) gives bprime 0, so the
    /// vertical marker is returned.
    /// </summary>
    static void LineFromWorldSpaceToElipseSpace(float a, float b, float c, float theta, float xc, float yc, out float m, out float n)
    {
        var sin = Mathf.Sin(theta);
        var cos = Mathf.Cos(theta);

        var aprime = a * cos + b * sin;
        var bprime = -a * sin + b * cos;
        var cprime = c + a * xc + b * yc;

        if (bprime == 0) //Vertical Line in ellipse space
        {
            // PositiveInfinity is the marker the callers test for; n carries no meaning in this
            // case.
            m = float.PositiveInfinity;
            n = 0.0f;

            return;
        }

        m = -aprime / bprime;
        n = -cprime / bprime;
    }
#region Courts
    /// <summary>
    /// Used for the top and bottom lines. The intersection points are rotated back to world x, and
    /// the line counts as crossed unless both points fall past the same end of the rectangle's x
    /// range.
    /// </summary>
    static bool IntersectionWithHorizontalCourtLine(float p, float q, float m, float n, float xc, float yc, float sin, float cos, Rect bounds)
    {
        float a_lhs = default, b_lhs = default, a_rhs = default, b_rhs = default;

        var intersection = IntersectionPointsInEllipseCoordinates(p, q, m, n, xc, yc, sin, cos, ref a_lhs, ref b_lhs, ref a_rhs, ref b_rhs);

        if (intersection)
        {
            var x1 = xc + cos * a_lhs - sin * b_lhs;
            var x2 = xc + cos * a_rhs - sin * b_rhs;
            var rightOut = x1 > bounds.xMax && x2 > bounds.xMax;
            var leftOut = x1 < bounds.xMin && x2 < bounds.xMin;

            return !(rightOut || leftOut); 
        }

        return false;
    }

    /// <summary>
    /// Used for the left and right lines. c_w is the line's C, so −c_w is the line's world x.
    /// </summary>
    static bool IntersectionWithVerticalCourtLine(float p, float q, float m, float n, float xc, float yc, float sin, float cos, float c_w, Rect bounds)
    {
        // Reached only when theta is 0 or π, where P runs along world x, so xc ± p are the mark's
        // horizontal extremes. E.g. xc 5, p 0.3 and a line at x 4.9 give 4.7 < 4.9, so true.
        if (m == float.PositiveInfinity)
        {
            //Center ellipse to its boundaries rather than testing against a boundary line, which is infinity.
            if (xc > 0)
            {
                return xc - p < -c_w;
            }
            if (xc < 0)
            {
                return xc + p > -c_w;
            }
        }

        float a_lhs = default, b_lhs = default, a_rhs = default, b_rhs = default;

        var intersection = IntersectionPointsInEllipseCoordinates(p, q, m, n, xc, yc, sin, cos, ref a_lhs, ref b_lhs, ref a_rhs, ref b_rhs);

        if (intersection)
        {
            // Rotates the two ellipse-frame points back to world y to check them against the
            // rectangle's y range.
            var y1 = yc + sin * a_lhs + cos * b_lhs;
            var y2 = yc + sin * a_rhs + cos * b_rhs;
            var topOut = y1 > bounds.yMax && y2 > bounds.yMax;
            var bottomOut = y1 < bounds.yMin && y2 < bounds.yMin;

            return !(topOut || bottomOut);
        }

        return false;
    }

    /// <summary>
    /// Intersects v = m·u + n with u²/p² + v²/q² = 1. Substituting gives (p²m² + q²)u² + 2p²mn·u +
    /// p²(n² − q²) = 0, whose discriminant reduces to 4p²q²(p²m² − n² + q²). E.g. p 2, q 1, m 0, n
    /// 0.5: discriminant 12, u = ±1.732, v = 0.5. A zero discriminant returns the tangent point
    /// twice, and the ref outputs are written only when true.
    /// </summary>
    static bool IntersectionPointsInEllipseCoordinates(float p, float q, float m, float n, float xc, float yc, float sin, float cos, ref float x1_e, ref float y1_e, ref float x2_e, ref float y2_e)
    {
        var p2 = p * p;
        var q2 = q * q;
        var discriminant = 4 * p2 * q2 * (p2 * m * m - n * n + q2);

        if (discriminant < 0) //Negative Discriminant -> No intersection points.
        {
            return false;
        }

        var sqrt = Mathf.Sqrt(discriminant);
        var over = -2 * p2 * m * n;
        var under = 2 * (p2 * m * m + q2);

        x1_e = (over + sqrt) / under;
        x2_e = (over - sqrt) / under;

        y1_e = m * x1_e + n;
        y2_e = m * x2_e + n;

        return true;
    }

    //Closest distance test for near misses
    static bool EllipseLineDistanceThreshold(float m, float n, float p, float q, float epsilon, float xc, Rect inbounds)
    {
        // The vertical case uses the center's horizontal distance from whichever rect edge it is
        // past, without p.
        if (m == float.PositiveInfinity)
        {
            //Center ellipse to its boundaries rather than testing against a boundary line, which is infinity.
            if (xc > inbounds.xMax)
            {
                return xc - inbounds.xMax < epsilon;
            }
            if (xc < inbounds.xMin)
            {
                return inbounds.xMin - xc < epsilon;
            }
        }

        var m2 = m * m;
        var p2 = p * p;
        var q2 = q * q;
        var under = Mathf.Sqrt(m2 * p2 + q2);
        float xmin = Mathf.Abs(m) * p2 / under;
        float ymin = -q2 * Mathf.Sign(m) / under;
        // Point-to-line distance |m·u − v + n| / √(1 + m²).
        float d_x = Mathf.Abs(n + m * xmin - ymin) / Mathf.Sqrt(1 + m * m);

        float xmin2 = -xmin;
        float ymin2 = -ymin;
        float d_x2 = Mathf.Abs(n + m * xmin2 - ymin2) / Mathf.Sqrt(1 + m * m);

        return Mathf.Min(d_x, d_x2) < epsilon;
    }
}
#endregion
