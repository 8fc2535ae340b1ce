/// <summary>
/// Countdown display with a settable integer value and visibility.
/// </summary>
public interface ICountdownTimer {
    int Countdown { get; set; }
    bool Visible { get; set; }
}
