using UnityEngine;

/// <summary>
/// Score change view that shows nothing, for gameplay views without a score change display.
/// </summary>
public class NullGameplayScoreChange : IGameplayScoreChangeView
{
    public void SetParent(Transform transform)
    {
    }

    public void SetNames(string homeName, string visitorName)
    {
    }

    public void SetPlayerScored(string homeScore, string visitorScore)
    {
    }

    public void SetOpponentScored(string homeScore, string visitorScore)
    {
    }
}
