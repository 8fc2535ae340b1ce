/*
 * Turns game-state events into banners on each gameplay message visual: let calls, second serves,
 * match end and match point. Each frame it first scans the player group to collect the home and
 * opposing names and scores. It then walks four event groups and calls ShowMessage once per
 * matching event entity. Nothing here removes the event components, so a banner is requested again
 * on every frame that an event entity stays in its group.
 */
using Entitas;
using BRIBEVEL.Modules;

public class GameplayMessageSystem :IExecuteSystem
{
  GameContext _gameContext;
  
  readonly IGroup<GameEntity> _visualGroup;
  readonly IGroup<GameEntity> _playerGroup;
  readonly IGroup<GameStateEntity> _scoreGroup;
  readonly IGroup<GameStateEntity> _letEventGroup;
  readonly IGroup<GameStateEntity> _retryServeEventGroup;
  readonly IGroup<GameStateEntity> _matchEndedEventGroup;
  readonly IGroup<GameStateEntity> _startRallyEventGroup;

  public GameplayMessageSystem(GameContext context, GameStateContext gameStateContext)
  {
    _gameContext = context;
    _visualGroup = context.GetGroup(GameMatcher.
    AllOf(GameMatcher.GameplayMessageVisual));

    _playerGroup = context.GetGroup(GameMatcher.
    AllOf(GameMatcher.Player, GameMatcher.Name, GameMatcher.Team));

    _scoreGroup = gameStateContext.GetGroup(GameStateMatcher.
    AllOf(GameStateMatcher.Score));
    
    _letEventGroup = gameStateContext.GetGroup(GameStateMatcher.
    AllOf(GameStateMatcher.GameState, GameStateMatcher.Let, GameStateMatcher.Intermission));
    
    _retryServeEventGroup = gameStateContext.GetGroup(GameStateMatcher.
      AllOf(GameStateMatcher.GameState, GameStateMatcher.RetryServe));
    
    _matchEndedEventGroup = gameStateContext.GetGroup(GameStateMatcher.
      AllOf(GameStateMatcher.GameState, GameStateMatcher.EndGame));
    
    _startRallyEventGroup = gameStateContext.GetGroup(GameStateMatcher.
      AllOf(GameStateMatcher.StartRally, GameStateMatcher.Rules));

  }

  public void Execute()
  {
    foreach (var visual in _visualGroup)
    {
      int homeTeamScore = 0;
      int otherTeamScore = 0;
      string homePlayer = string.Empty;
      string otherPlayer = string.Empty;
      
      // Each pass overwrites the locals, so with several players the values left are those of the
      // last one enumerated. With no players the names stay empty and both scores stay 0.
      foreach (var player in _playerGroup)
      {
        homePlayer = player.name.Name;

        // With more than one score entity, the last one enumerated sets the scores.
        foreach (var score in _scoreGroup)
        {
          homeTeamScore = score.score.GetTeamScore(player.team.Team);
          otherTeamScore = score.score.GetOpponentTeamScore(player.team.Team);
        }
        
        // The opposing name comes from the last entity found on the other team, and stays empty if
        // that team has none.
        foreach (var player2 in _gameContext.GetEntitiesWithTeam(player.team.GetOpponentTeam()))
        {
          otherPlayer = player2.name.Name;
        }
        
      }
      
      // This group also requires Intermission, so a let entity without Intermission shows no
      // banner.
      foreach (var entityWithLetEvent in _letEventGroup)
      {
        visual.gameplayMessageVisual.ShowMessage
        (LocalizationManager.Instance.GetLocalizedString("let_text"), UIMessageType.MessageLet);
      }
      
      // Only a retry that is not a let gives the second-serve banner. The banner names every
      // entity in the player group that has Server.
      foreach (var entityWitRetryServeEvent in _retryServeEventGroup.GetEntities())
      {
        if (entityWitRetryServeEvent.retryServe.IsLet == false)
        {
          foreach (var player in _playerGroup)
          {
            if (player.hasServer)
            {
              visual.gameplayMessageVisual.ShowMessage
                  ("2nd Serve " + player.name.Name, UIMessageType.Message2ndServe);
            }
            
          }
        }
      }
      
      foreach (var entityWithMatchEndedEvent in _matchEndedEventGroup.GetEntities())
      {
        var winner = entityWithMatchEndedEvent.endGame.Winner;
        // GetSingleEntity needs exactly one entity in the player group. The winner is compared
        // with that player's team to pick the home or opposing name.
        visual.gameplayMessageVisual.ShowMessage
              (LocalizationManager.Instance.GetLocalizedString("match_text") + " " + (winner == _playerGroup.GetSingleEntity().team.Team ? homePlayer : otherPlayer),
              UIMessageType.MessageGameEnded);
      }
      
      foreach (var entityWithStartRallyEvent in _startRallyEventGroup.GetEntities())
      {
        // Example: with PointsToWinGame 11, maxPoints is 10. At 10–9 home gets a match-point
        // banner. At 10–10 neither side does, because a lead of at least 1 is required.
        int maxPoints = entityWithStartRallyEvent.rules.Rules.PointsToWinGame - 1;

        if (homeTeamScore - otherTeamScore >= 1 && homeTeamScore >= maxPoints)
        {
          visual.gameplayMessageVisual.ShowMessage
                (LocalizationManager.Instance.GetLocalizedString("match_point_text")+ " " + homePlayer,
                UIMessageType.MessageMatchPoint);
        }
        else if (otherTeamScore - homeTeamScore >= 1 && otherTeamScore >= maxPoints)
        {
          visual.gameplayMessageVisual.ShowMessage
                (LocalizationManager.Instance.GetLocalizedString("match_point_text") + " " + otherPlayer,
                UIMessageType.MessageMatchPoint);
        } 
      }

    }
    
  }

}
