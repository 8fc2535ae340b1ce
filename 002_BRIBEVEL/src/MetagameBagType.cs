/// <summary>
/// Holds bag type strings as shared read-only constants, so code compares bag types against one
/// spelling.
/// </summary>
public static class MetagameBagType
{
    public static readonly string Free = "sponsor";
    public static readonly string Victory = "gold";
    public static readonly string Silver = "silver";
    public static readonly string Gold = "gold";
    public static readonly string King = "king";
    public static readonly string Platinum = "platinum";
}
