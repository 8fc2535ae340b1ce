/// <summary>
/// Tests StrokeType flag combinations. Each check requires every bit of the named flag to be set,
/// so a multi-bit flag matches only when all its bits are present. Combined tests AND two such
/// checks, and the forehand and backhand tests split on IsVolley, so for any value passing the
/// Forehand check exactly one of IsForehandGroundStroke and IsForehandVolley is true. Several tests
/// can hold at once: Smash plus Forehand without Volley satisfies both IsSmashForehand and
/// IsForehandGroundStroke.
/// </summary>
public static class StrokeTypeExtensions
{
    public static bool IsService(this StrokeType t) { return (t & StrokeType.Service) == StrokeType.Service; }
    public static bool IsSmashForehand(this StrokeType t) { return (t & StrokeType.Smash) == StrokeType.Smash && (t & StrokeType.Forehand) == StrokeType.Forehand; }
    public static bool IsSmashBackhand(this StrokeType t) { return (t & StrokeType.Smash) == StrokeType.Smash && (t & StrokeType.Backhand) == StrokeType.Backhand; }
    /// <summary>
    /// Pairs Smash with StepBack rather than a side, so it can be true together with
    /// IsSmashForehand or IsSmashBackhand.
    /// </summary>
    public static bool IsSmashStepBack(this StrokeType t) { return (t & StrokeType.Smash) == StrokeType.Smash && (t & StrokeType.StepBack) == StrokeType.StepBack; }
    public static bool IsForehandGroundStroke(this StrokeType t) { return (t & StrokeType.Forehand) == StrokeType.Forehand && !t.IsVolley(); }
    public static bool IsBackhandGroundStroke(this StrokeType t) { return (t & StrokeType.Backhand) == StrokeType.Backhand && !t.IsVolley(); }
    public static bool IsForehandVolley(this StrokeType t) { return (t & StrokeType.Forehand) == StrokeType.Forehand && t.IsVolley(); }
    public static bool IsBackhandVolley(this StrokeType t) { return (t & StrokeType.Backhand) == StrokeType.Backhand && t.IsVolley(); }
    public static bool IsCloseToBody(this StrokeType t) { return (t & StrokeType.CloseToBody) == StrokeType.CloseToBody; }
    public static bool IsOptimal(this StrokeType t) { return (t & StrokeType.Optimal) == StrokeType.Optimal; }
    public static bool IsFar(this StrokeType t) { return (t & StrokeType.Far) == StrokeType.Far; }
    public static bool IsSuperFar(this StrokeType t) { return (t & StrokeType.SuperFar) == StrokeType.SuperFar; }
    public static bool IsVolley(this StrokeType t) { return (t & StrokeType.Volley) == StrokeType.Volley; }
    public static bool IsWeak(this StrokeType t) { return (t & StrokeType.Weak) == StrokeType.Weak; }
    public static bool IsMedium(this StrokeType t) { return (t & StrokeType.Medium) == StrokeType.Medium; }
    public static bool IsStrong(this StrokeType t) { return (t & StrokeType.Strong) == StrokeType.Strong; }
    public static bool IsStepBack(this StrokeType t) { return (t & StrokeType.StepBack) == StrokeType.StepBack; }
}
