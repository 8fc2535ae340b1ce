/// <summary>
/// Observable tutorial cache: onboarding and name-change checks, the current tutorial, and a
/// settable lost-tutorial-match flag.
/// </summary>
public interface IPlayerTutorialCacheReadonly : IMetagameCacheDelegate<IPlayerTutorialCacheReadonly>
{
    bool ShouldPlayOnboard();
    bool IsTimeToPlayTimelessBot();
    bool NeedToChangeName();
    Tutorials GetCurrentTutorial();
    bool LostTutorialMatch { get; set; }
}
