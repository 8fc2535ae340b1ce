/*
 * Cinemachine extension that, at the Finalize stage, shifts the camera so a tracked target stays
 * inside the left, right and bottom faces of the view frustum. Each frame it builds near and far
 * clip rectangles from the final camera state. If the target lies outside one of those faces, it
 * raises the camera by a curve of how far the target misses on the ground, then adds the remaining
 * ground gap; a damping curve of the seconds since the target left view scales both. StartRelaxing
 * fades the last correction back to zero over a normalized time that the caller advances.
 */
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;

[SaveDuringPlay]
[ExecuteInEditMode]
public partial class GameplayCameraWinnerBallFollow : CinemachineExtension
{
    /// <summary>
    /// These set the slot order of the corner arrays filled by GetFrustumSectionCorners; every face
    /// helper and corner list indexes through them.
    /// </summary>
    private const int LEFT_TOP = 0;
    private const int RIGHT_TOP = 1;
    private const int RIGHT_BOTTOM = 2;
    private const int LEFT_BOTTOM = 3;

    [SerializeField]
    private Transform _target;
    /// <summary>
    /// Maps the ground-plane distance between the target and the frustum to an upward lift.
    /// </summary>
    [SerializeField]
    private AnimationCurve _heightCurve;
    /// <summary>
    /// Maps the seconds since the target left view, or since StartTracking, to a factor that scales
    /// each part of the correction.
    /// </summary>
    [SerializeField]
    private AnimationCurve _trackingDumpCurve;
    /// <summary>
    /// Maps the normalized relaxing time to the Slerp factor that fades the last correction.
    /// </summary>
    [SerializeField]
    private AnimationCurve _relaxingDumpCurve;

    private Plane _plane;
    private bool _relaxing;
    private float _normalizedRelaxingTime;
    private float _lastFrameCorrectionPopulateStartTime;

    public GameplayCameraWinnerBallFollow()
    {
        // These are scratch buffers reused every frame; the callback overwrites them again when it
        // rebuilds the frustum at the raised position.
        _nearCorners = new Vector3[4];
        _farCorners = new Vector3[4];
    }

    protected override void Awake()
    {
        base.Awake();
        // The extension starts disabled, so nothing is applied until SetTrackingTarget enables it.
        enabled = false;
    }

    public void SetTrackingTarget(Transform visual)
    {
        // This enables the extension even when the target is null, which
        // GameplayVirtualCamera.StartRelaxing relies on, since the relaxing branch needs enabled.
        enabled = true;
        _target = visual;
    }

    public void StartTracking()
    {
        _relaxing = false;
        // Clears the stored correction and restarts the damping clock, so a new tracking run
        // begins at curve time 0.
        _lastFrameCorrection = Vector3.zero;
        _lastFrameCorrectionPopulateStartTime = Time.time;
    }

    public void StartRelaxing()
    {
        _relaxing = true;
        // The time starts at 0 and moves only through SetRelaxingNormalizedTime; nothing in this
        // class advances it.
        _normalizedRelaxingTime = 0;
    }

    public void SetRelaxingNormalizedTime(float time)
    {
        _normalizedRelaxingTime = time;
    }

    protected override void PostPipelineStageCallback(CinemachineVirtualCameraBase vcam, CinemachineCore.Stage stage, ref CameraState state, float deltaTime)
    {
        // While relaxing, the only thing applied is the correction from the last tracking frame,
        // moved toward zero as the relaxing curve rises; a curve value of 1 leaves nothing.
        // _lastFrameCorrection is not updated here, so every frame fades the same stored vector.
        if (_relaxing && enabled && stage == CinemachineCore.Stage.Finalize)
        {
            state.PositionCorrection += Vector3.Slerp(_lastFrameCorrection, Vector3.zero, _relaxingDumpCurve.Evaluate(_normalizedRelaxingTime));
            return;
        }

        // Outside relaxing, work happens only at Finalize and only when there is a target.
        if (_relaxing || stage != CinemachineCore.Stage.Finalize || _target == null)
            return;

        // The rectangles at the near and far clip distances bound the left, right and bottom faces
        // tested below.
        GetFrustumSectionCorners(state.FinalPosition, state.FinalOrientation, state.Lens.FieldOfView, state.Lens.Aspect, state.Lens.NearClipPlane, _nearCorners);
        GetFrustumSectionCorners(state.FinalPosition, state.FinalOrientation, state.Lens.FieldOfView, state.Lens.Aspect, state.Lens.FarClipPlane, _farCorners);

        if (IsBelow(_target.position, _nearCorners, _farCorners) || IsSideways(_target.position, _nearCorners, _farCorners))
        {
            float time = Time.time;

            Vector3 targetPlanarPosition = _target.position;
            targetPlanarPosition.y = 0;

            // This is the damped gap from the nearest visible ground point to the target; its
            // length is the input to the height curve.
            Vector3 toTargetPlanarCloesetPoint = targetPlanarPosition - ClosestPointOnFrustum(_target.position, targetPlanarPosition, _nearCorners, _farCorners);
            toTargetPlanarCloesetPoint *= _trackingDumpCurve.Evaluate(time - _lastFrameCorrectionPopulateStartTime);

            Vector3 to = Vector3.up * _heightCurve.Evaluate(toTargetPlanarCloesetPoint.magnitude);
            // The lift is damped here and again through posCorrection, so it ends up scaled by the
            // curve value squared: a value of 0.5 keeps a quarter of the curve height.
            to *= _trackingDumpCurve.Evaluate(time - _lastFrameCorrectionPopulateStartTime);

            Vector3 futurePosition = state.FinalPosition + to;
            // The frustum is rebuilt as if the camera were already raised, so the horizontal part
            // covers only what the lift did not bring into view.
            GetFrustumSectionCorners(futurePosition, state.FinalOrientation, state.Lens.FieldOfView, state.Lens.Aspect, state.Lens.NearClipPlane, _nearCorners);
            GetFrustumSectionCorners(futurePosition, state.FinalOrientation, state.Lens.FieldOfView, state.Lens.Aspect, state.Lens.FarClipPlane, _farCorners);

            // The lift plus the remaining ground gap, damped once more, is saved for the relaxing
            // phase.
            Vector3 posCorrection = to + (targetPlanarPosition - ClosestPointOnFrustum(_target.position, targetPlanarPosition, _nearCorners, _farCorners));
            posCorrection *= _trackingDumpCurve.Evaluate(time - _lastFrameCorrectionPopulateStartTime);

            state.PositionCorrection += posCorrection;

            _lastFrameCorrection = posCorrection;
        }
        else
        {
            // With the target in view, the damping clock restarts, so the curve begins again from
            // 0 the next time the target leaves.
            _lastFrameCorrectionPopulateStartTime = Time.time;
            _lastFrameCorrection = Vector3.zero;
        }
    }

    /// <summary>
    /// Fills corners with the rectangle cut through the view at distance along forward. Right comes
    /// from world up, so camera roll does not tilt the rectangle. Example with a vertical field of
    /// view of 60°, distance 10 and aspect 16/9: h = 10·tan 30° ≈ 5.77 and w ≈ 10.26, giving a
    /// rectangle about 20.5 wide and 11.5 high.
    /// </summary>
    private void GetFrustumSectionCorners(Vector3 position, Quaternion orientation, float fieldOfView, float aspect, float distance, Vector3[] corners)
    {
        Vector3 forward = orientation * Vector3.forward;
        Vector3 right = Vector3.Cross(Vector3.up, forward).normalized;
        Vector3 up = Vector3.Cross(forward, right);

        float fovRad = 0.5f * fieldOfView * Mathf.Deg2Rad;
        float h = distance * Mathf.Tan(fovRad);
        float w = h * aspect;

        Vector3 lt = position + distance * forward + h * up - w * right;
        Vector3 rt = position + distance * forward + h * up + w * right;
        Vector3 rb = position + distance * forward - h * up + w * right;
        Vector3 lb = position + distance * forward - h * up - w * right;

        corners[LEFT_TOP] = lt;
        corners[RIGHT_TOP] = rt;
        corners[RIGHT_BOTTOM] = rb;
        corners[LEFT_BOTTOM] = lb;
    }

    /// <summary>
    /// The code treats the positive side of each face plane, as reported by Plane.GetSide, as
    /// outside the view.
    /// </summary>
    private bool IsSideways(Vector3 point, Vector3[] nearCorners, Vector3[] farCorners)
    {
        Plane leftPlane = new Plane(GetLeftNormal(nearCorners, farCorners), GetLeftCenter(nearCorners, farCorners));
        Plane rightPlane = new Plane(GetRightNormal(nearCorners, farCorners), GetRightCenter(nearCorners, farCorners));

        return leftPlane.GetSide(point) || rightPlane.GetSide(point);
    }

    private bool IsBelow(Vector3 point, Vector3[] nearCorners, Vector3[] farCorners)
    {
        Plane bottomPlane = new Plane(GetBottomNormal(nearCorners, farCorners), GetBottomCenter(nearCorners, farCorners));

        return bottomPlane.GetSide(point);
    }

    /// <summary>
    /// Each face plane passes through the average of its four corners, with a normal from the cross
    /// product of two edges leaving one near corner.
    /// </summary>
    private Vector3 GetRightCenter(Vector3[] nearCorners, Vector3[] farCorners)
    {
        return (nearCorners[RIGHT_TOP] + nearCorners[RIGHT_BOTTOM] + farCorners[RIGHT_BOTTOM] + farCorners[RIGHT_TOP]) * 0.25f;
    }

    private Vector3 GetRightNormal(Vector3[] nearCorners, Vector3[] farCorners)
    {
        return Vector3.Cross(farCorners[RIGHT_TOP] - nearCorners[RIGHT_BOTTOM], farCorners[RIGHT_BOTTOM] - nearCorners[RIGHT_BOTTOM]);
    }

    private Vector3 GetLeftCenter(Vector3[] nearCorners, Vector3[] farCorners)
    {
        return (nearCorners[LEFT_TOP] + nearCorners[LEFT_BOTTOM] + farCorners[LEFT_BOTTOM] + farCorners[LEFT_TOP]) * 0.25f;
    }

    private Vector3 GetLeftNormal(Vector3[] nearCorners, Vector3[] farCorners)
    {
        return Vector3.Cross(farCorners[LEFT_BOTTOM] - nearCorners[LEFT_BOTTOM], farCorners[LEFT_TOP] - nearCorners[LEFT_BOTTOM]);
    }

    private Vector3 GetBottomCenter(Vector3[] nearCorners, Vector3[] farCorners)
    {
        return (nearCorners[RIGHT_BOTTOM] + nearCorners[LEFT_BOTTOM] + farCorners[LEFT_BOTTOM] + farCorners[RIGHT_BOTTOM]) * 0.25f;
    }

    private Vector3 GetBottomNormal(Vector3[] nearCorners, Vector3[] farCorners)
    {
        return Vector3.Cross(farCorners[RIGHT_BOTTOM] - nearCorners[RIGHT_BOTTOM], farCorners[LEFT_BOTTOM] - nearCorners[RIGHT_BOTTOM]);
    }

    /// <summary>
    /// Each face's corners are listed in order around its edge, so consecutive pairs, wrapping from
    /// last to first, are the edges that FrustumPlanePlaneIntersectionPoints tests.
    /// </summary>
    private Vector3[] GetRightCorners(Vector3[] nearCorners, Vector3[] farCorners)
    {
        return new Vector3[] { nearCorners[RIGHT_TOP], farCorners[RIGHT_TOP], farCorners[RIGHT_BOTTOM], nearCorners[RIGHT_BOTTOM] };
    }

    private Vector3[] GetLeftCorners(Vector3[] nearCorners, Vector3[] farCorners)
    {
        return new Vector3[] { farCorners[LEFT_TOP], nearCorners[LEFT_TOP], nearCorners[LEFT_BOTTOM], farCorners[LEFT_BOTTOM] };
    }

    private Vector3[] GetBottomCorners(Vector3[] nearCorners, Vector3[] farCorners)
    {
        return new Vector3[] { nearCorners[LEFT_BOTTOM], nearCorners[RIGHT_BOTTOM], farCorners[RIGHT_BOTTOM], farCorners[LEFT_BOTTOM] };
    }

    /// <summary>
    /// For each right, left or bottom face the target is outside of, the method meets that face
    /// with the y = 0 plane through planarTargetPosition, takes the point of the resulting segment
    /// nearest the planar target, and keeps the nearest over all faces. If no face gives a segment,
    /// it returns the planar target, which makes the gap zero.
    /// </summary>
    private Vector3 ClosestPointOnFrustum(Vector3 target, Vector3 planarTargetPosition, Vector3[] nearCorners, Vector3[] farCorners)
    {
        bool intersected = false;
        Vector3 closestPoint = Vector3.positiveInfinity;

        // right plane
        Vector3 rightNormal = GetRightNormal(nearCorners, farCorners);
        Vector3 rightCenter = GetRightCenter(nearCorners, farCorners);
        var rightPlane = new Plane(rightNormal, rightCenter);

        if (rightPlane.GetSide(target))
        {
            Vector3[] planeCorners = GetRightCorners(nearCorners, farCorners);
            var intersectionPoints = FrustumPlanePlaneIntersectionPoints(rightNormal, rightCenter, Vector3.up, planarTargetPosition, planeCorners);

            // Any count other than two skips this face.
            if (intersectionPoints.Count == 2)
            {
                Vector3 closestPointToLineSegment = ClosestPointToLineSegment(planarTargetPosition, intersectionPoints[0], intersectionPoints[1]);

                if ((closestPointToLineSegment - planarTargetPosition).sqrMagnitude < (closestPoint - planarTargetPosition).sqrMagnitude)
                {
                    closestPoint = closestPointToLineSegment;
                    intersected = true;
                }
            }
        }

        // left plane
        Vector3 leftNormal = GetLeftNormal(nearCorners, farCorners);
        Vector3 leftCenter = GetLeftCenter(nearCorners, farCorners);
        var leftPlane = new Plane(leftNormal, leftCenter);

        if (leftPlane.GetSide(target))
        {
            Vector3[] planeCorners = GetLeftCorners(nearCorners, farCorners);
            var intersectionPoints = FrustumPlanePlaneIntersectionPoints(leftNormal, leftCenter, Vector3.up, planarTargetPosition, planeCorners);

            if (intersectionPoints.Count == 2)
            {
                Vector3 closestPointToLineSegment = ClosestPointToLineSegment(planarTargetPosition, intersectionPoints[0], intersectionPoints[1]);

                if ((closestPointToLineSegment - planarTargetPosition).sqrMagnitude < (closestPoint - planarTargetPosition).sqrMagnitude)
                {
                    closestPoint = closestPointToLineSegment;
                    intersected = true;
                }
            }
        }

        // below plane
        Vector3 bottomNormal = GetBottomNormal(nearCorners, farCorners);
        Vector3 bottomCenter = GetBottomCenter(nearCorners, farCorners);
        var bottomPlane = new Plane(bottomNormal, bottomCenter);

        if (bottomPlane.GetSide(target))
        {
            Vector3[] planeCorners = GetBottomCorners(nearCorners, farCorners);
            var intersectionPoints = FrustumPlanePlaneIntersectionPoints(bottomNormal, bottomCenter, Vector3.up, planarTargetPosition, planeCorners);

            if (intersectionPoints.Count == 2)
            {
                Vector3 closestPointToLineSegment = ClosestPointToLineSegment(planarTargetPosition, intersectionPoints[0], intersectionPoints[1]);

                if ((closestPointToLineSegment - planarTargetPosition).sqrMagnitude < (closestPoint - planarTargetPosition).sqrMagnitude)
                {
                    closestPoint = closestPointToLineSegment;
                    intersected = true;
                }
            }
        }

        return intersected ? closestPoint : planarTargetPosition;
    }

    /// <summary>
    /// Projects the target onto line AB and keeps the projection if it lies strictly between A and
    /// B, otherwise returns the nearer endpoint. With A=(0,0,0) and B=(4,0,0), target (2,0,3)
    /// projects to (2,0,0), inside the segment. Target (6,0,1) projects outside, and B wins with a
    /// squared distance of 5 against 37.
    /// </summary>
    private Vector3 ClosestPointToLineSegment(Vector3 target, Vector3 A, Vector3 B)
    {
        Vector3 ab = (B - A).normalized;
        Vector3 point = A + Vector3.Dot(target - A, ab) * ab;
        
        // is it in the segment range ?
        if (Vector3.Dot(A - point, B - point) < 0f)
        {
            return point;
        }

        float aDist = (target - A).sqrMagnitude;
        float bDist = (target - B).sqrMagnitude;

        // endings are closest
        if (aDist <= bDist)
        {
            return A;
        }
        else
        {
            return B;
        }
    }

    /// <summary>
    /// Clips the line where the two planes meet to the quad given by corners. A frame on
    /// corners[0], with z along the face normal, maps the face into its local xy plane, so dropping
    /// z keeps in-face coordinates. Each edge is tested against the line, and every hit is mapped
    /// back to world space. The list is empty when MathUtil.PlanePlaneIntersection reports no line.
    /// </summary>
    private List<Vector3> FrustumPlanePlaneIntersectionPoints(Vector3 frustumPlaneNormal, Vector3 frustumPlaneCenter, Vector3 otherPlaneNormal, Vector3 otherPlaneCenter, Vector3[] corners)
    {
        var intersectionPoints = new List<Vector3>();

        if (MathUtil.PlanePlaneIntersection(out Vector3 linePoint, out Vector3 lineVec, frustumPlaneNormal, frustumPlaneCenter, otherPlaneNormal, otherPlaneCenter))
        {
            Vector3 corner = corners[0];
            Vector3 normal = -frustumPlaneNormal.normalized;
            Vector3 right = (corners[1] - corners[0]).normalized;
            Vector3 up = Vector3.Cross(normal, right).normalized;

            var rotatedLookAt = Matrix4x4.LookAt(corner, corner + normal, up);
            var rotatedLookInverse = rotatedLookAt.inverse;

            Vector2 localLinePoint = rotatedLookInverse.MultiplyPoint(linePoint);
            Vector2 localLineDir = rotatedLookInverse.MultiplyVector(lineVec);

            Vector3[] localCorners = new[] { rotatedLookInverse.MultiplyPoint(corners[0]), rotatedLookInverse.MultiplyPoint(corners[1]), rotatedLookInverse.MultiplyPoint(corners[2]), rotatedLookInverse.MultiplyPoint(corners[3]) };

            for (int i = 0; i < 4; i++)
            {
                Vector2 a = localCorners[i];
                Vector2 b = localCorners[(i + 1) % 4];
                Vector2 intersectPoint = Vector2.zero; ;

                if (GeometryUtil.InfiniteLineSegmentIntersection(ref intersectPoint, a, b, localLinePoint, localLineDir))
                {
                    intersectionPoints.Add(rotatedLookAt.MultiplyPoint(intersectPoint));
                }
            }
        }

        return intersectionPoints;
    }
}
