/// <summary>
/// Offers only the combining helpers for Onboard entities, because that context defines no
/// components for which single matchers could be cached. Each call builds a new, uncached matcher.
/// </summary>
public sealed class OnboardMatcher {

    public static Entitas.IAllOfMatcher<OnboardEntity> AllOf(params int[] indices) {
        return Entitas.Matcher<OnboardEntity>.AllOf(indices);
    }

    public static Entitas.IAllOfMatcher<OnboardEntity> AllOf(params Entitas.IMatcher<OnboardEntity>[] matchers) {
        return Entitas.Matcher<OnboardEntity>.AllOf(matchers);
    }

    /// <summary>
    /// In this any-of variant, an entity qualifies when it has at least one of the listed indices.
    /// </summary>
    public static Entitas.IAnyOfMatcher<OnboardEntity> AnyOf(params int[] indices) {
        return Entitas.Matcher<OnboardEntity>.AnyOf(indices);
    }

    public static Entitas.IAnyOfMatcher<OnboardEntity> AnyOf(params Entitas.IMatcher<OnboardEntity>[] matchers) {
        return Entitas.Matcher<OnboardEntity>.AnyOf(matchers);
    }
}
