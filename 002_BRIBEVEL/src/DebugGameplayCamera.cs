/*
 * Debug driver for GameplayCamera in a test scene. Awake wires the camera to the first two
 * CharacterVisual objects it finds, plus the inspector's serve side and interest points. It then
 * finds the serving camera, the rally camera and the follow object by name. Update sets the camera
 * mode from the _serving toggle every frame and keeps this object and CameraFollow on the player.
 */
using UnityEngine;
using Cinemachine;

public class DebugGameplayCamera : MonoBehaviour {

    [SerializeField] private bool _serving;
    [SerializeField] private CourtSide _serveSide;
    [SerializeField] private TennisCourtProperties _courtProperties;
    [SerializeField] private TennisCourtInterestPointsFactory _interestPoints;

    private CinemachineVirtualCamera _shoulderCamera, _courtCamera;
    private Transform _cameraFollow, _playerVisual, _opponentVisual;
    private GameplayCamera _gameplayCamera;

    void Awake() {
        // The scene needs at least two CharacterVisual objects: index 0 becomes the player and
        // index 1 the opponent.
        CharacterVisual[] visuals = FindObjectsOfType<CharacterVisual>();
        _playerVisual = visuals[0].transform;
        _opponentVisual = visuals[1].transform;

        _gameplayCamera = FindObjectOfType<GameplayCamera>();
        _gameplayCamera.SetInterestPointsFactory(this._interestPoints);
        // The half-court side comes from the player's z position: z >= 0 (including exactly 0)
        // gives Positive, and negative z gives Negative.
        _gameplayCamera.Setup(_serveSide, _playerVisual.position.z >= 0 ? HalfCourtSide.Positive : HalfCourtSide.Negative);
        _gameplayCamera.SetPlayerTransform(_playerVisual);
        _gameplayCamera.SetOpponentTransform(_opponentVisual);

        // GameObject.Find returns null for a missing name, so each of these objects must exist in
        // the scene or the call chained onto it throws.
        _shoulderCamera = GameObject.Find("VirtualServingCamera").GetComponent<CinemachineVirtualCamera>();
        _courtCamera = GameObject.Find("VirtualRallyCamera").GetComponent<CinemachineVirtualCamera>();
        _cameraFollow = GameObject.Find("CameraFollow").transform;
        // Runs Update once here so the camera mode and follow point are set during Awake, before
        // the first frame.
        Update();
    }

    void Update() {
        // Read every frame, so toggling _serving in the inspector switches between ServingCamera
        // and RallyCamera while the scene runs.
        _gameplayCamera.Mode = _serving ? CameraMode.ServingCamera : CameraMode.RallyCamera;
        _gameplayCamera.Follow = _playerVisual.transform.position;

        var pos = transform.position;
        pos.y = 0;
        transform.position = pos;

        transform.position = _playerVisual.position;
        _cameraFollow.position = transform.position;
    }

}
