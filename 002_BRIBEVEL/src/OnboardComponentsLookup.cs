/// <summary>
/// Holds the Onboard context's component registry, which is empty: zero components, no names and no
/// types.
/// </summary>
public static class OnboardComponentsLookup {

    public const int TotalComponents = 0;

    public static readonly string[] componentNames = {
    };

    public static readonly System.Type[] componentTypes = {
    };
}
