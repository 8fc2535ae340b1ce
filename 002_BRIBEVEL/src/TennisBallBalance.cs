/// <summary>
/// Tuning values of the tennis ball's flight shared by the match systems.
/// </summary>
public static class TennisBallBalance
{
    // The vertical terminal velocity of a serve toss, the same one the serve throw's constants use
    private const float ServeTerminalVelocity = -22f;

    public static float GetServeTerminalVelocity()
    {
        return ServeTerminalVelocity;
    }
}
