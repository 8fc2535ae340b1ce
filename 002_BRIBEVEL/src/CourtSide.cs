/// <summary>
/// The two service sides, ad court and deuce court, stored as 0 and 1.
/// </summary>
public enum CourtSide {
    AdCourt = 0,
    DeuceCourt = 1,
}
