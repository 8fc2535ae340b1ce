/*
 * Gives gameplay code one entry point to a virtual camera's priority, confiner volume, standby
 * mode, look-at target groups and ball-follow extension. SetupTargetGroup must come before the Add
 * methods and WholeGroup, because it is where the groups are created.
 */
using Cinemachine;
using UnityEngine;

[RequireComponent(typeof(VirtualCameraTargetGroup))]
[RequireComponent(typeof(CinemachineVirtualCamera))]
public class GameplayVirtualCamera : MonoBehaviour
{
    [SerializeField]
    private CinemachineVirtualCamera _virtualCamera;
    [SerializeField]
    private VirtualCameraTargetGroup _targetGroup;
    [SerializeField]
    private CinemachineConfiner _confiner;
    [SerializeField]
    private GameplayCameraWinnerBallFollow _targetFollowExtension;

    public int Priority { get => _virtualCamera.Priority; set => _virtualCamera.Priority = value; }
    public Transform LookAt { get => _virtualCamera.LookAt; }
    public WholeCourtInterestTargetGroup WholeGroup { get => _targetGroup.WholeGroup; }

    public void SetRelaxingNormalizedTime(float time)
    {
        _targetFollowExtension.SetRelaxingNormalizedTime(time);
    }

    public void StartTracking(Transform target)
    {
        // Resets the stored correction and the damping clock, then enables the extension with the
        // new target.
        _targetFollowExtension.StartTracking();
        _targetFollowExtension.SetTrackingTarget(target);
    }

    public void StartRelaxing()
    {
        _targetFollowExtension.StartRelaxing();
        // Passing null still enables the extension, which its relaxing branch needs in order to
        // apply anything.
        _targetFollowExtension.SetTrackingTarget(null);
    }

    public void SetStandbyUpdate(CinemachineVirtualCameraBase.StandbyUpdateMode mode)
    {
        _virtualCamera.m_StandbyUpdate = mode;
    }

    public void SetConfiner(BoxCollider collider)
    {
        // The confiner keeps the camera inside this box.
        _confiner.m_BoundingVolume = collider;
    }

    public void SetupTargetGroup(Transform parent)
    {
        _targetGroup.Setup(parent);
    }

    public void AddPlayerToTargetGroup(Transform player)
    {
        _targetGroup.AddPlayer(player);
    }

    public void AddOpponentToTargetGroup(Transform opponent)
    {
        _targetGroup.AddOpponent(opponent);
    }

    public void AddCourtInterestPointsToTargetGroup(CourtInterestPointsHolder holder)
    {
        _targetGroup.AddCourtInterestPoints(holder);
    }
}
