/// <summary>
/// Score display contract: show or hide scores, mark the serving side, and set names and string
/// scores, with separate home and opponent variants.
/// </summary>
public interface IGameplayScoresInterface
{
    void ShowScores();
    void HideScores();
    void SetService(bool isHome);
    void Setup(string homeName, string visitorName);
    void SetupScore(string homeScore, string visitorScore);
    void SetupHomeScore(string homeScore, string visitorScore);
    void SetupOpponentScore(string homeScore, string visitorScore);
}
