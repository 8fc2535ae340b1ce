using UnityEngine;

/// <summary>
/// TimeTillNthBounce takes n as the bounce count. The two bounce methods return a time.
/// </summary>
public interface IBallTrajectory {
	float TimeTillNthBounce (int n);
    float TimeTillBallOutOfGame();
    Vector3 TerminalVelocity { get; }
    Vector3 PositionAtTime(float time);
    Vector3 VelocityAtTime(float time);
}
