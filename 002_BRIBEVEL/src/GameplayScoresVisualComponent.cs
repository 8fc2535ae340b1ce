/*
 * Game-context component wrapping a scores interface. Each method forwards its arguments
 * unchanged, so Interface must be assigned before any call.
 */
using Entitas;
using UnityEngine;

[Game]
public class GameplayScoresVisualComponent : IComponent
{
    public IGameplayScoresInterface Interface;

    public void ShowScores()
    {
        Interface.ShowScores();
    }
    public void HideScores()
    {
        Interface.HideScores();
    }

    public void SetService(bool isHome)
    {
        Interface.SetService(isHome);
    }

    public void Setup(string homeName, string visitorName)
    {
        Interface.Setup(homeName, visitorName);
    }

    public void SetupScore(string homeScore, string visitorScore)
    {
        Interface.SetupScore(homeScore, visitorScore);
    }

    /// <summary>
    /// Both scores go to the home and opponent setup methods alike; which side gets updated is left
    /// to the interface.
    /// </summary>
    public void SetupHomeScore(string homeScore, string visitorScore)
    {
        Interface.SetupHomeScore(homeScore, visitorScore);
    }

    public void SetupOpponentScore(string homeScore, string visitorScore)
    {
        Interface.SetupOpponentScore(homeScore, visitorScore);
    }
}
