/*
 * Sets each trajectory target's Visible flag every frame from its owner's role and the ball's
 * state. The local player's target shows while serving with trajectory-during-swipe, while serving
 * before aiming, while receiving a struck ball, while stroking, or early in the flight of an
 * in-game ball the player owns. Other players' targets show only while that player receives a
 * struck in-game ball.
 */
using Entitas;

public class TrajectoryTargetVisibilitySystem :IExecuteSystem
{
  private GameContext _gameContext;
  private IGroup<GameEntity> _ballGroup; 
  private IGroup<GameEntity> _targetVisualGroup; 

  public TrajectoryTargetVisibilitySystem(GameContext gameContext)
  {
    _gameContext = gameContext;
    _ballGroup = gameContext.GetGroup(GameMatcher.Ball);
    _targetVisualGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Target, GameMatcher.Visibility));
  }

  public void Execute()
  {
    foreach (var ball in _ballGroup)
    {
      foreach (var polarTarget in _targetVisualGroup)
      {
        // SingleEntity needs exactly one player with the target's owner id.
        var player = _gameContext.GetEntitiesWithPlayer(polarTarget.target.OwnerId).SingleEntity();

        if (player.isLocalPlayer)
        {
          // A server whose ball lacks ValidTrajectory is kept from the stroker case below.
          bool isServerIncorrect = player.hasServer && !ball.isValidTrajectory;

          bool showWhenReceiverAndStrokeContact = player.isReceiver && ball.hasStrokeContact;
          // Example: with Power 0.5, this case ends once ParametricTime reaches 1.
          bool showWhenStrokerBallInGameNotBeingStroken = player.isStroker && ball.isInGame && !isServerIncorrect && ball.owner.Id == player.player.Id && ball.ball.ParametricTime/ball.flightState.Constants.Power < 2;
          // && binds tighter than ||, so this reads as serving with trajectory-during-swipe, or
          // serving without Aim.
          bool showWhenServing = player.isServing && player.isShowTrajectoryDuringSwipe || player.isServing && !player.hasAim;
          var visible = showWhenServing || showWhenReceiverAndStrokeContact || showWhenStrokerBallInGameNotBeingStroken || player.hasStroking;

          polarTarget.visibility.Visible = visible;
        }
        else
        {
          polarTarget.visibility.Visible = player.isReceiver && ball.hasStrokeContact && ball.isInGame;
        }
      }
    }
  }
}
