/*
 * State machine for one stroke sequence, holding the last stroker id, a bounce flag and a settable
 * int state. It is driven by stroke, net hit and landing inputs, and raises fault, point, let,
 * clean landing and first-bounce events.
 */
using System;

public interface IStrokeDFA
{
    short LastStrokerId   { get; set; }
    bool BallBounced      { get; }
    int CurrentState      { get; set; }

    event Action<short> Fault;
    event Action<short> Point;
    event Action        Let;
    event Action        CleanBallLand;
    event Action        StrokeFirstBounce;

    void OnStroke(short strokerId);
    void OnNetHit();
    void OnBallLandedOutOfBounds();
    void OnBallLandedInBounds();
    void ResetDFA();
    /// <summary>
    /// Reports whether the ball is flying; ResetDFA and Copy let the state be cleared or branched.
    /// </summary>
    bool isFlying();
    IStrokeDFA Copy();
}
