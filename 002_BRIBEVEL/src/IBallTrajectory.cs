/// <summary>
/// TimeTillNthBounce takes n as the bounce count. Both methods return time.
/// </summary>
public interface IBallTrajectory {
	float TimeTillNthBounce (int n);
    float TimeTillBallOutOfGame();
    UnityEngine.Vector3 TerminalVelocity { get; }
    UnityEngine.Vector3 PositionAtTime(float time);
    UnityEngine.Vector3 VelocityAtTime(float time);
}
