/// <summary>
/// Free bag configuration, holding only the claim interval.
/// </summary>
public struct FreeBagConfig {
    public int ClaimInterval;
}
