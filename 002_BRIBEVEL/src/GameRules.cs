/*
 * Contracts for a tennis match. IGameplayCamera exposes the camera, its look-at and follow points
 * and its mode, along with serving, tracking and relaxing controls. IGameRules holds serve, rally
 * and stroke state and answers court geometry questions per team or per player id. Players are
 * identified by short ids.
 */
using UnityEngine;

/// <summary>
/// The camera is steered through a mode, look-at and follow points, and player and opponent
/// transforms, with serving points chosen by court side and half-court side.
/// </summary>
public interface IGameplayCamera {
    Camera Camera { get; }
    Vector3 LookAt { get; set; }
    Vector3 Follow { get; set; }
    CameraMode Mode { get; set; }

    void SetServingInterestPoints(CourtSide courtSide, HalfCourtSide halfCourtSide);
    void SetRelaxingNormalizedTime(float time);
    void StartTracking(Transform target);
    void StartRelaxing();
    void SetOpponentTransform(Transform transform);
    void SetPlayerTransform(Transform transform);
}

/// <summary>
/// Event methods report what happened in play, such as throws, strokes, net hits, landings and
/// review results, while query methods read the resulting serve, turn and rally state.
/// </summary>
public interface IGameRules {
    TennisEvent TennisEvent { get; set; }
    short LastStrokerId { get; }
    bool HasServeFault { get; }
        
    void ResetTennisEvent();
    void SetRallyStart();
    void OnThrowBall(short throwerId);
    void OnDidntServe();
    void OnStroke(short strokerId);
    void OnNetHit();
    void OnBallLandedInBounds();
    void OnBallLandedOutOfBounds();
    void OnIntermissionEnded();
    void OnReviewEnded();
    void OnOfficialReviewNecessary();
    void OnOfficialReviewUnnecessary();
    /// <summary>
    /// Geometry is asked per team or per player id: serve and in-bounds rectangles, baseline,
    /// half-court size and side, and walkable area.
    /// </summary>
    short GetOpponentId(short requestorId);
    Team GetOppositeTeam(Team team);
    Rect GetInboundsServeRect(Team requestorTeam);
    Rect GetInboundsRect(Team strokingTeam);
    float GetBaseline(Team requestorTeam);
    Vector2 GetHalfCourtSize();
    HalfCourtSide GetHalfCourtSide(Team requestorTeam);
    Rect GetWalkableArea(short requestorId, Team requestorTeam);
    bool IsPlayerServing(short requestorId);
    bool IsPlayerTurn(short requestorId);
    short PlayerFromCurrentTurn();
    bool IsLastStrokeFromOtherTeam(short requestorId);
    bool IsServe();
    bool IsSecondServe();
    bool IsRallyRunning();
    bool BallAlreadyBouncedAfterServe();
    int GetServeSeed();
    /// <summary>
    /// Rally and stroke state are plain ints with matching getters and setters, as are the last
    /// server and last stroker ids, so this state can be read and set directly.
    /// </summary>
    int GetRallyState();
    int GetStrokeState();
    short GetServerId();
    short GetLastServerId();
    short GetLastStrokerId();
    void SetRallyState(int state);
    void SetStrokeState(int state);
    void SetLastServerId(short playerId);
    void SetLastStrokerId(short playerId);
    bool HasServeAlreadyHappened();
    short GetLastScorerId();
    IGameRules Copy();
}
