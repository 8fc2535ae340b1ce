/*
 * After Cinemachine's Body stage, moves the camera in the To2d plane onto the line from the
 * look-at focus through the follow target, keeping its planar distance from the focus. It then
 * turns the camera toward the follow target while keeping the vertical part of its forward vector.
 */
using UnityEngine;
using Cinemachine;

[SaveDuringPlay]
[ExecuteInEditMode]
public class GameplayCameraFollowCentralizer : CinemachineExtension
{
    [SerializeField]
    private Transform _follow;

    [SerializeField]
    private Transform _lookAtFocus;

    public void SetLookAt(Transform lookAt)
    {
        _lookAtFocus = lookAt;
    }

    protected override void PostPipelineStageCallback(CinemachineVirtualCameraBase vcam, CinemachineCore.Stage stage, ref CameraState state, float deltaTime)
    {
        if (enabled &&
            stage == CinemachineCore.Stage.Body)
        {
            if (null != _follow && null != _lookAtFocus)
            {
                Vector2 a = _lookAtFocus.position.To2d();
                Vector2 cam = state.FinalPosition.To2d();
                Vector2 f = _follow.position.To2d();

                Vector2 b = f - a;
                Vector2 b1 = cam - a;

                // For example, focus (0,0), follow (0,10) and camera (3,4) give a distance of 5
                // and a new position of (0,5).
                Vector3 poleCenterPosition = (a + b.normalized * b1.magnitude).To3d();
                Vector2 to = (_follow.position - state.FinalPosition).To2d();

                state.PositionCorrection += poleCenterPosition - state.FinalPosition.To2d().To3d();
                Vector3 finalOrientation = state.FinalOrientation * Vector3.forward;
                // This is the signed planar angle from the current facing to the follow target;
                // rotating the facing by it points the camera at the target.
                float diff = Vector2.SignedAngle(finalOrientation.To2d().normalized, to.normalized);
                Vector2 rotated = finalOrientation.To2d().Rotate2D(diff * Mathf.Deg2Rad);

                state.RawOrientation = Quaternion.LookRotation(new Vector3(rotated.x, finalOrientation.y, rotated.y), Vector2.up);
            }
        }
    }
}
