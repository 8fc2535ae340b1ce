/// <summary>
/// The tabs of the main hub, by index: the deck (closet) is added first, then home.
/// </summary>
public enum MetagameTabs
{
    CLOSET = 0,
    HOME = 1,
}
