/*
 * Builds two target groups under a given parent: the whole-court group becomes the virtual
 * camera's LookAt, and the opposite-court group goes to the centralizer. Setup must run before the
 * Add methods, which otherwise meet null groups.
 */
using Cinemachine;
using UnityEngine;

[RequireComponent(typeof(CinemachineVirtualCamera))]
public class VirtualCameraTargetGroup : MonoBehaviour
{
    [SerializeField]
    private CinemachineVirtualCamera _virtualCamera;
    [SerializeField]
    private GameplayCameraFollowCentralizer _centralizer;

    private WholeCourtInterestTargetGroup _wholeGroup;
    private OppositeCourtInterestTargetGroup _opposingGroup;

    public WholeCourtInterestTargetGroup WholeGroup => _wholeGroup;

    public void Setup(Transform parent)
    {
        // Each object is named after the camera plus a suffix; a second Setup creates new groups
        // and leaves the earlier ones in place.
        _wholeGroup = new GameObject(_virtualCamera.name + "_whole target group").AddComponent<WholeCourtInterestTargetGroup>();
        _wholeGroup.transform.SetParent(parent);
        _virtualCamera.m_LookAt = _wholeGroup.transform;

        _opposingGroup = new GameObject(_virtualCamera.name + "_opposing target group").AddComponent<OppositeCourtInterestTargetGroup>();
        _opposingGroup.transform.SetParent(parent);
        _centralizer.SetLookAt(_opposingGroup.transform);
    }

    public void AddPlayer(Transform player)
    {
        // The local player goes only into the whole-court group, while the opponent and court
        // corners go into both.
        _wholeGroup.SetLocalPlayer(player);
    }

    public void AddOpponent(Transform opponent)
    {
        _wholeGroup.SetOpponentTransform(opponent);
        _opposingGroup.SetOpponentTransform(opponent);
    }

    public void AddCourtInterestPoints(CourtInterestPointsHolder holder)
    {
        _wholeGroup.SetCourtInterestPoints(holder);
        _opposingGroup.SetCourtInterestPoints(holder);
    }
}
