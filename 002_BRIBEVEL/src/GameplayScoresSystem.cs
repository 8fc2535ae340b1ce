/*
 * Each frame, refreshes the score board on each scores visual from the single score-and-rules
 * state entity, seen from the player entity that has a camera anchor. It finds the opposing name
 * by team and formats both scores. A score becomes the localized advantage label when
 * ScoreAtAdvantage holds. The board's service marker is set from the rules' server for the current
 * scores. When a point event in intermission exists, the home or opponent score update is also
 * called, depending on which team scored.
 */
using BRIBEVEL.Modules;
using Entitas;

public class GameplayScoresSystem : IExecuteSystem
{
  GameContext _gameContext;
  
  readonly IGroup<GameEntity> _visualGroup;
  readonly IGroup<GameEntity> _playerGroup;
  readonly IGroup<GameStateEntity> _rulesGroup;
  readonly IGroup<GameStateEntity> _pointEventGroup;
  
  public GameplayScoresSystem(GameContext context, GameStateContext gameStateContext)
  {
    _gameContext = context;
    
    _visualGroup = context.GetGroup(GameMatcher.
      AllOf(GameMatcher.GameplayScoresVisual));
    
    // Players are matched by CameraAnchor, not by Player, so only camera-anchored entities act as
    // the home side.
    _playerGroup = context.GetGroup(GameMatcher.
      AllOf(GameMatcher.CameraAnchor, GameMatcher.Name, GameMatcher.Team));
    
    _rulesGroup = gameStateContext.GetGroup(GameStateMatcher.
      AllOf(GameStateMatcher.Score, GameStateMatcher.Rules));

    _pointEventGroup = gameStateContext.GetGroup(GameStateMatcher.
      AllOf(GameStateMatcher.GameState, GameStateMatcher.Point, GameStateMatcher.Intermission));
  }

  public void Execute()
  {
    foreach (var visual in _visualGroup)
    {
      foreach (var player in _playerGroup)
      {
        foreach (var rule in _rulesGroup)
        {
          string playerName = player.name.Name;

          string opposingPlayerName = string.Empty;
          int scoreToShow;
          int opposingScoreToShow;
          
          // The last entity found on the other team supplies the name. If that team has none, the
          // name stays empty.
          foreach (var opposingPlayer in _gameContext.GetEntitiesWithTeam(player.team.GetOpponentTeam()))
          {
            opposingPlayerName = opposingPlayer.name.Name;
          }
          
          int pointsNeededToWinGame = rule.rules.Rules.PointsToWinGame;
          int playerScore = rule.score.GetTeamScore(player.team.Team);
          int opposingScore = rule.score.GetOpponentTeamScore(player.team.Team);
          string scoreToDisplay = playerScore.ToString();
          string opposingScoreToDisplay = opposingScore.ToString();
          // Check if scores are at advantage before reaching the game point
          if (ScoreAtAdvantage(playerScore, opposingScore, pointsNeededToWinGame))
          {
            // Example with PointsToWinGame 11: at 11–10 this side shows the advantage label
            // instead of 11, while at 11–9 it keeps the number.
            scoreToDisplay = LocalizationManager.Instance.GetLocalizedString("advantage_initials_label");
          }
          if (ScoreAtAdvantage(opposingScore, playerScore, pointsNeededToWinGame))
          {
            opposingScoreToDisplay = LocalizationManager.Instance.GetLocalizedString("advantage_initials_label");
          }
          
          // Both team scores come from the single score-and-rules entity, so GetSingleEntity needs
          // exactly one. The server returned by the rules is compared with this player's id.
          visual.gameplayScoresVisual.SetService(rule.rules.Rules.GetServer(_rulesGroup.GetSingleEntity().score.ScoreTeamA, _rulesGroup.GetSingleEntity().score.ScoreTeamB) 
                                            == player.player.Id);
          visual.gameplayScoresVisual.Setup(playerName, opposingPlayerName);
          visual.gameplayScoresVisual.SetupScore(scoreToDisplay,opposingScoreToDisplay);
          
          foreach (var entityWithPointEvent in _pointEventGroup.GetEntities())
          {
            // This needs exactly one camera-anchored player. Point event entities are only read
            // here, so the update repeats on every frame that they exist.
            if(entityWithPointEvent.point.ScoringTeam == _playerGroup.GetSingleEntity().team.Team)
            {
              visual.gameplayScoresVisual.SetupHomeScore(scoreToDisplay,opposingScoreToDisplay);
            }
            else
            {
              visual.gameplayScoresVisual.SetupOpponentScore(scoreToDisplay,opposingScoreToDisplay);
            }
          }
        }
      }
    }
    
  }
  
  // Function which checks if certain score is at advantage compared to its rival
  bool ScoreAtAdvantage(int score, int otherScore, int pointsToWinGame)
  {
    // Only the exact pair (pointsToWinGame, pointsToWinGame − 1) counts. With 4 to win, 4–3 is
    // advantage, but 5–4 and 4–2 are not.
    return score == pointsToWinGame && otherScore == (pointsToWinGame - 1);
  }
}
