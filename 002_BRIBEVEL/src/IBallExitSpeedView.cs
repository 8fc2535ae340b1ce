/// <summary>
/// View that is given a ball exit speed to show.
/// </summary>
public interface IBallExitSpeedView {
    void SetBallExitSpeed(float speed);
}
