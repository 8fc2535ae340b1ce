/*
 * Resizes the court interest targets' radii from where each target lands on screen after
 * Cinemachine's Body stage. Each target is projected through view and perspective matrices built
 * from the camera state. Its radius then eases toward _raddiDistance times its distance outside
 * the [-1, 1] clip square, so on-screen targets shrink toward zero and off-screen ones grow.
 */
using UnityEngine;
using Cinemachine;

[SaveDuringPlay]
[ExecuteInEditMode]
public class GameplayCameraInterestPointsRadiiAdjust : CinemachineExtension
{
    [SerializeField]
    private float _radiiLerp = 2.5f;

    [SerializeField]
    private float _raddiDistance = 1.7f;

    [SerializeField]
    private Transform _follow;

    [SerializeField]
    private WholeCourtInterestTargetGroup _targetCourtInterestGroup;

    public void SetFollowTransform(Transform transform)
    {
        _follow = transform;
    }

    public void SetTargetGroup(WholeCourtInterestTargetGroup group)
    {
        _targetCourtInterestGroup = group;
    }

    protected override void PostPipelineStageCallback(CinemachineVirtualCameraBase vcam, CinemachineCore.Stage stage, ref CameraState state, float deltaTime)
    {
        if(enabled &&
            stage == CinemachineCore.Stage.Body)
        {
            if(null != _follow && null != _targetCourtInterestGroup)
            {
                SetRadii(state);
            }
        }
    }

    private void SetRadii(CameraState state)
    {
        Vector3 lookAt = state.FinalPosition + state.FinalOrientation * Vector3.forward;
        // LookAt gives the camera's placement matrix, and its inverse maps world points into
        // camera space.
        Matrix4x4 v = Matrix4x4.LookAt(state.FinalPosition, lookAt, state.ReferenceUp).inverse;
        Matrix4x4 p = Matrix4x4.Perspective(state.Lens.FieldOfView, state.Lens.Aspect, state.Lens.NearClipPlane, state.Lens.FarClipPlane);

        _targetCourtInterestGroup.SetCourtTargetRadius(target =>
        {
            // MultiplyPoint applies the perspective divide, so x and y inside [-1, 1] mean the
            // point is in view.
            Vector2 clipped = (Vector2)p.MultiplyPoint(v.MultiplyPoint(target.target.position));
            float distance = GetDistance(clipped);
            // The Lerp factor is _radiiLerp times the frame time; 2.5 × 0.02 = 0.05, so each frame
            // closes 5% of the gap.
            return Mathf.Lerp(target.radius, _raddiDistance * distance, _radiiLerp * Time.deltaTime);
        });
    }

    private float GetDistance(Vector2 clippedPoint)
    {
        float distance = 0f;
        Rect screenRect = new Rect(-1, -1, 2, 2);

        // Points inside the clip square keep a distance of 0.
        if (!screenRect.Contains(clippedPoint))
        {
            distance = screenRect.Distance(clippedPoint);
        }

        return distance;
    }
}
