/*
 * Score-change view given team names and string scores, with separate player-scored and
 * opponent-scored calls.
 */
using UnityEngine;

public interface IGameplayScoreChangeView
{
    void SetParent(Transform transform);
    void SetNames(string homeName, string visitorName);
    void SetPlayerScored(string homeScore, string visitorScore);
    void SetOpponentScored(string homeScore, string visitorScore);
}
