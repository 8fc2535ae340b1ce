/// <summary>
/// Startup tutorial steps in order: points, strong shots, two points, then done.
/// </summary>
public enum GameplayStartupTutorialSteps
{
    POINTS=0,
    STRONG_SHOTS=1,
    TWO_POINTS=2,
    DONE=3,
}
