/// <summary>
/// Onboarding controller that shows short-lived messages and finishes two practice stages.
/// </summary>
public interface IGameplayOnboardViewController : IGameplayShortLivedMessageFactory
{
    void FinishPracticeForPoints();
    void FinishPracticeForStrongStroke();
}
