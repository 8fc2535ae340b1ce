/*
 * An Entitas component for the game context that holds a GameplayTutorialProgressView and forwards
 * each progress call to it. Instance must be assigned before any call.
 */
using Entitas;

[Game]
public class GameplayTutorialProgressVisualComponent : IComponent
{
    public GameplayTutorialProgressView Instance;

    public void UpdateFirstGoal(int score)
    {
        Instance.UpdateFirstGoal(score);
    }

    public void UpdateSecondGoal(int strongShots)
    {
        Instance.UpdateSecondGoal(strongShots);
    }

    public void FirstGoalComplete()
    {
        Instance.FirstGoalComplete();
    }

    public void SecondGoalComplete()
    {
        Instance.SecondGoalComplete();
    }
}
