/*
 * Gameplay view on top of IGameplayBasicView. It takes a scores view and mirrors the score calls:
 * names, scores, serve side, show or hide, and home and opponent variants. It also shows typed
 * messages.
 */
using UnityEngine;

public interface IGameplayView : IGameplayBasicView
{
    void SetScoresView(IGameplayScoresView scoresView);
    void Setup(string homeName, string visitorName);
    void SetupScore(string homeScore, string visitorScore);
    void SetService(bool isHome);
    void ShowScores();
    void HideScores();
    void ShowMessage(string message, UIMessageType type);
    void SetupHomeScore(string homeScore, string visitorScore);
    void SetupOpponentScore(string homeScore, string visitorScore);
}
