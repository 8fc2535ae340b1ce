/// <summary>
/// TimeTillNthBounce takes n as the bounce count. Both methods return time.
/// </summary>
public interface IBallTrajectory {
	float TimeTillNthBounce (int n);
    float TimeTillBallOutOfGame();
}
