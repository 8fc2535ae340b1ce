/*
 * State machine for a rally, holding the server id and a settable int state. It raises events for
 * let, fault, first and second serve, point, lost point and rally start, and is driven by serve,
 * intermission and official review inputs.
 */
using System;

public interface IRallyDFA
{
    short ServerId { get; set; }

    bool IsServeState { get; }
    bool IsSecondServeState { get; }
    bool IsRallyRunning { get; }
    bool HasServeFault { get; }
    /// <summary>
    /// The state is a settable plain int, so it can be saved and restored along with ServerId.
    /// </summary>
    int CurrentState { get; set; }
    bool HasServeAlreadyHappened { get; }
    event Action Let;
    event Action Fault;
    event Action FirstServe;
    event Action SecondServe;
    /// <summary>
    /// Point and LosePoint carry a short id, while the other events carry no data.
    /// </summary>
    event Action<short> Point;
    event Action<short> LosePoint;
    event Action RallyStart;

    void OnDidntServe();
    void OnStartPoint(short serverId);
    void OnIntermissionEnded();
    void OnReviewEnded();
    void OnOfficialReviewNecessary();
    void OnOfficialReviewUnnecessary();
    bool BallAlreadyBouncedAfterServe();
    /// <summary>
    /// Copy returns a separate IRallyDFA, which allows the rally state to be branched.
    /// </summary>
    IRallyDFA Copy();
}
