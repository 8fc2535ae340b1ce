/*
 * Scoreboard view placed under a Transform, given names, string scores, serve side and forfeit and
 * skip callbacks, and exposing its stamina view.
 */
using UnityEngine;

public interface IGameplayScoresView
{
    void SetParent(Transform transform);
    void Setup(string homeName, string visitorName);
    void SetupScore(string homeScore, string visitorScore);
    void SetupForfeitButton(System.Action forfeitCallback);
    void SetupSkipCallback(System.Action skipCallback);
    void SetService(bool isHome);
    void ShowScores();
    void HideScores();
    IStaminaView GetStaminaView();
}
