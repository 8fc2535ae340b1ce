/*
 * Drives the gameplay view, built from Cinemachine virtual cameras: a serving camera, a rally
 * camera and, after Setup, a clone of the rally camera used for framing. Setup must run after
 * SetInterestPointsFactory, because it builds the rally and serving interest-point holders from
 * that factory and adds them to the cameras' target groups. SetPlayerTransform and
 * SetOpponentTransform also need Setup first, since they use the framing camera. Each frame,
 * UpdateCamera gives the highest priority to the camera that matches Mode, turns the follow
 * transform toward the look-at point, and fits a trigger box to the view between the camera and
 * the follow position.
 */
using Cinemachine;
using UnityEngine;

public class GameplayCamera : MonoBehaviour, IGameplayCamera
{
    [SerializeField] private Camera _mainCamera = null;
    [SerializeField] private GameplayVirtualCamera _servingCamera = null;
    [SerializeField] private GameplayVirtualCamera _rallyCamera = null;
    [SerializeField] private BoxCollider _cameraTriggerCollider = null;
    [SerializeField] private BoxCollider _positiveHalfSideCourt = null;
    [SerializeField] private BoxCollider _negativeHalfSideCourt = null;
    [SerializeField] private Transform _followTransform = null;
    [SerializeField] private Transform _lookAtTransform = null;

    /// <summary>
    /// Clone of _rallyCamera made in CreateFramingCamera; it stays null until Setup runs.
    /// </summary>
    private GameplayVirtualCamera _framingCamera = null;

    private TennisCourtInterestPointsFactory _interestPointsFactory = null;
    private CourtInterestPointsHolder _rallyPointsHolder = null;
    private CourtInterestPointsHolder _servingPointsHolder = null;
    private CameraMode _mode;

    /// <summary>
    /// Running priority base. Awake seeds it with the larger of the two serialized priorities, and
    /// every frame SetServingCamera or SetRallyCamera raises it, so the chosen camera always ends
    /// above the other one and above any value set earlier.
    /// </summary>
    private int _virtualCameraPriority = 0;

    public Camera Camera => _mainCamera;

    public CameraMode Mode
    {
        get { return _mode; }
        set { _mode = value; }
    }

    public Vector3 LookAt
    {
        get { return _lookAtTransform.position; }
        set { _lookAtTransform.position = value; }
    }

    public Vector3 Follow
    {
        get { return _followTransform.position; }
        set { _followTransform.position = value; }
    }

    private void Awake()
    {
        _virtualCameraPriority = Mathf.Max(_servingCamera.Priority, _rallyCamera.Priority);
    }

    private void Update()
    {
        UpdateCamera();
    }

    public void SetInterestPointsFactory(TennisCourtInterestPointsFactory factory)
    {
        _interestPointsFactory = factory;
    }


    public void Setup(CourtSide courtSide, HalfCourtSide halfCourtSide)
    {
        _rallyCamera.SetupTargetGroup(transform);
        _servingCamera.SetupTargetGroup(transform);

        // The framing camera must exist before SetCourtInterestPoints and SetConfiner run, because
        // both call into it.
        CreateFramingCamera();
        CreateInterestPointsHolder(courtSide, halfCourtSide);
        SetCourtInterestPoints();
        SetConfiner(halfCourtSide);
    }

    public void UpdateCamera()
    {
        if (_mode == CameraMode.RallyCamera)
        {
            SetRallyCamera();
        }
        else
        {
            SetServingCamera();
        }

        _followTransform.rotation = Quaternion.LookRotation(_lookAtTransform.position - _followTransform.position);

        SetCameraCollider(_followTransform.position);
    }

    public void SetRelaxingNormalizedTime(float time)
    {
        _rallyCamera.SetRelaxingNormalizedTime(time);
    }

    public void StartTracking(Transform target)
    {
        _rallyCamera.StartTracking(target);
    }

    public void StartRelaxing()
    {
        _rallyCamera.StartRelaxing();
    }

    public void SetOpponentTransform(Transform transform)
    {
        _framingCamera.AddOpponentToTargetGroup(transform);
        _rallyCamera.AddOpponentToTargetGroup(transform);
        _servingCamera.AddOpponentToTargetGroup(transform);
    }

    public void SetPlayerTransform(Transform transform)
    {
        _framingCamera.AddPlayerToTargetGroup(transform);
        _rallyCamera.AddPlayerToTargetGroup(transform);
        _servingCamera.AddPlayerToTargetGroup(transform);
    }

    public void SetServingInterestPoints(CourtSide courtSide, HalfCourtSide halfCourtSide)
    {
        CourtInterestPoints newInterestPoints = _interestPointsFactory.GetServingInterestPoints(courtSide, halfCourtSide);
        _servingPointsHolder.UpdatePositions(newInterestPoints);
    }

    private void CreateInterestPointsHolder(CourtSide courtSide, HalfCourtSide halfCourtSide)
    {
        _rallyPointsHolder = _interestPointsFactory.CreateInterestPointsHolder("RallyCourtInterestPoints", transform, _interestPointsFactory.GetRallyInterestPoints(halfCourtSide));
        _servingPointsHolder = _interestPointsFactory.CreateInterestPointsHolder("ServeCourtInterestPoints", transform, _interestPointsFactory.GetServingInterestPoints(courtSide, halfCourtSide));
    }

    private void CreateFramingCamera()
    {
        // The clone copies the rally camera's settings and its priority at this moment;
        // UpdateCamera never changes the clone's priority afterwards.
        _framingCamera = GameObject.Instantiate(_rallyCamera);
        _framingCamera.transform.SetParent(transform);
        _framingCamera.transform.SetSiblingIndex(1);
        _framingCamera.name = "VirtualFramingCamera";
        _framingCamera.SetupTargetGroup(transform);

        // Always keeps the framing camera updating even while another virtual camera is live.
        _framingCamera.SetStandbyUpdate(CinemachineVirtualCameraBase.StandbyUpdateMode.Always);

        // Remove the impulse listener from this virtual camera to now enable impulse from all cameras
        Destroy(_framingCamera.GetComponent<CinemachineImpulseListener>());

        // The radii adjuster on the framing camera works from the shared follow transform and the
        // rally camera's whole target group.
        var gameplayCameraInterestPointsRadiiAdjust = _framingCamera.gameObject.AddComponent<GameplayCameraInterestPointsRadiiAdjust>();
        gameplayCameraInterestPointsRadiiAdjust.SetFollowTransform(_followTransform);
        gameplayCameraInterestPointsRadiiAdjust.SetTargetGroup(_rallyCamera.WholeGroup);
    }

    private void SetCourtInterestPoints()
    {
        _framingCamera.AddCourtInterestPointsToTargetGroup(_rallyPointsHolder);
        _rallyCamera.AddCourtInterestPointsToTargetGroup(_rallyPointsHolder);
        _servingCamera.AddCourtInterestPointsToTargetGroup(_servingPointsHolder);
    }

    private void SetConfiner(HalfCourtSide halfCourtSide)
    {
        BoxCollider boxCollider = null;
        // Any value other than Positive selects the negative half-court collider.
        if (HalfCourtSide.Positive == halfCourtSide)
        {
            boxCollider = _positiveHalfSideCourt;
        }
        else
        {
            boxCollider = _negativeHalfSideCourt;
        }

        _framingCamera.SetConfiner(boxCollider);
        _rallyCamera.SetConfiner(boxCollider);
        _servingCamera.SetConfiner(boxCollider);
    }

    private void SetServingCamera()
    {
        // Worked example: with a base of 10, a serving frame sets serving 12, rally 11 and base
        // 13; a following rally frame sets serving 14, rally 15 and base 15.
        _servingCamera.Priority = _virtualCameraPriority + 2;
        _rallyCamera.Priority = _virtualCameraPriority + 1;
        _virtualCameraPriority += 3;
    }

    private void SetRallyCamera()
    {
        _servingCamera.Priority = _virtualCameraPriority + 1;
        _rallyCamera.Priority = _virtualCameraPriority + 2;
        _virtualCameraPriority += 2;
    }

    private void SetCameraCollider(Vector3 characterPosition)
    {
        // The plane passes through the follow position and faces back toward the camera, so the
        // camera's distance to it is positive while that position is in front of the camera.
        var plane = new Plane(-_mainCamera.transform.forward, characterPosition);
        var nearCameraPosition = _mainCamera.transform.position + _mainCamera.transform.forward * _mainCamera.nearClipPlane;
        var planeNearPoint = plane.ClosestPointOnPlane(nearCameraPosition);
        var characterPlaneDistance = plane.GetDistanceToPoint(_mainCamera.transform.position);

        const float convertDegreeToRadians = 0.017453292f;
        // This is the frustum height at the plane's distance, 2·d·tan(fov/2), and the constant is
        // π/180. Example: d = 10 and fov 60 give 2·10·tan 30° ≈ 11.55; an aspect of 16:9 then
        // gives a width of about 20.5.
        float height = 2f * characterPlaneDistance * Mathf.Tan(_mainCamera.fieldOfView * 0.5f * convertDegreeToRadians);
        float width = height * _mainCamera.aspect;

        // The box is centred between the near-clip point and its projection onto the plane and
        // aligned with the camera's forward. Its depth is the gap between those two points, so it
        // fills the space from the near clip plane to the follow position's plane.
        _cameraTriggerCollider.transform.position = 0.5f * (planeNearPoint + nearCameraPosition);
        _cameraTriggerCollider.transform.rotation = Quaternion.LookRotation(_mainCamera.transform.forward);
        _cameraTriggerCollider.size = new Vector3(width, height, (planeNearPoint - nearCameraPosition).magnitude);
    }
}
