/*
 * During the onboarding short match, watches each airborne ball owned by the local player. When
 * the ball reaches 80% of the time to its first bounce, it queues a coaching hint as a short-lived
 * message request with a fixed timer of 1. GetHint compares the predicted first bounce with the
 * owner's inbounds rectangle to choose one of five localized hints, or an empty string. The
 * strings are looked up once in the constructor, in whatever language is active when the system is
 * built.
 */
using BRIBEVEL.Modules;
using Entitas;
using UnityEngine;


public class GameplayShortLivedMessageRequestSystem : IExecuteSystem
{
  private readonly string _swipeShorterMessage;
  private readonly string _swipeAimFurtherRightMessage;
  private readonly string _swipeAimFurtgerLeftMessage;
  private readonly string _swipeFartherMessage;
  private readonly string _swipeUpwardsMessage;

  private GameContext _gameContext;
  private GameStateContext _gameStateContext;
  private IGroup<GameEntity> _ballGroup;
  private IGroup<GameStateEntity> _onboardGroup;
  
  public GameplayShortLivedMessageRequestSystem(GameContext gameContext, GameStateContext gameStateContext)
  {
    _gameContext = gameContext;
    _gameStateContext = gameStateContext;
    
    // Balls already flagged LandInbounds are excluded, so no hint is raised for them.
    _ballGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball, GameMatcher.Owner, GameMatcher.FlightState)
      .NoneOf(GameMatcher.LandInbounds));
    
    _onboardGroup = gameStateContext.GetGroup(GameStateMatcher.OnboardShortMatch);

    _swipeShorterMessage = LocalizationManager.Instance.GetLocalizedString("gameplay_hint_swipe_shorter");
    _swipeAimFurtherRightMessage = LocalizationManager.Instance.GetLocalizedString("gameplay_hint_aim_further_right");
    _swipeAimFurtgerLeftMessage = LocalizationManager.Instance.GetLocalizedString("gameplay_hint_aim_further_left");
    _swipeFartherMessage = LocalizationManager.Instance.GetLocalizedString("gameplay_hint_swipe_farther");
    _swipeUpwardsMessage = LocalizationManager.Instance.GetLocalizedString("gameplay_hint_swipe_upwards");
  }

  public void Execute()
  {
    foreach (var tutorial in _onboardGroup)
    {
      foreach (var ball in _ballGroup)
      {
        foreach (var localPlayer in _gameContext.GetEntitiesWithPlayer(ball.owner.Id))
        {
          if (localPlayer.isLocalPlayer)
          {
            foreach (var inbounds in _gameStateContext.GetEntitiesWithInboundsArea(ball.owner.Id))
            {
              // Both times are converted into counts of fixed steps, so the equality holds on a
              // single tick. Example: with a step of 0.02 and 1.0 until the first bounce, the
              // target is round(0.8 / 0.02) = 40. The request is created when the ball's time
              // rounds to step 40.
              int ballPathIterator = Mathf.RoundToInt(ball.ball.ParametricTime / _gameContext.timeScale.unscaledFixedDeltaTime);
              int firstBouncePathIterator = Mathf.RoundToInt(0.8f * ball.flightState.Trajectory().TimeTillNthBounce(1) / _gameContext.timeScale.unscaledFixedDeltaTime);

              if (ballPathIterator == firstBouncePathIterator)
              {
                // The request entity carries the hint and a FixedTimer of 1. The cleanup system
                // above destroys it once it carries Expired.
                var e = _gameContext.CreateEntity();
                e.AddGameplayShortLivedMessageRequest(GetHint(ball, inbounds.rect.Value));
                e.AddFixedTimer(1);
              }
            }
          }
        }
      }
    }
    
  }

  /// <summary>
  /// Works in 2D from the trajectory's start point and its first bounce. The sign tests on y decide
  /// direction and court side. For a bounce on the right side, the rectangle-circle crossing count
  /// picks the hint.
  /// </summary>
  private string GetHint(GameEntity ballEntity, Rect inbounds)
  {
    string hint = string.Empty;
    
    
    var path = ballEntity.flightState.Trajectory();
    var firstBouncePosition = path.PositionAtTime(path.TimeTillNthBounce(1)).To2d();
    var serverPosition = path.PositionAtTime(0).To2d();
      
    var serverToFirstBounce = firstBouncePosition - serverPosition;
    var serverToInboundsCenter = inbounds.center - serverPosition;
      
    // A positive product means both values share a sign. Here that means the shot heads the same
    // way along y as the inbounds centre does from the server. If not, the upwards hint is chosen.
    if (serverToInboundsCenter.y*serverToFirstBounce.y > 0) 
    {
      // Trajectory bounce goes to same direction than player center
      if (firstBouncePosition.y * inbounds.center.y > 0) 
      {
        // Still on same court side than inbounds center, nice swipe.
        var crossCount = GeometryUtil.RectCircleIntersectionCount(serverPosition, serverToFirstBounce.magnitude, inbounds);

        var firstBounceOutside = crossCount == 2;

        if (crossCount < 2)
        {
          // Swipe shorter
          hint = _swipeShorterMessage;
        }
        else if (firstBounceOutside)
        {
          // Should we aim at right or left?
          if (Vector3.Cross(serverToFirstBounce.To3d(), serverToInboundsCenter.To3d()).y > 0)
          {
            // Aim slightly more to the right
            hint = _swipeAimFurtherRightMessage;
          }
          else
          {
            // Aim slightly more to the left
            hint = _swipeAimFurtgerLeftMessage;
          }
        }
      }
      else
      {
        // Swipe farther
        hint = _swipeFartherMessage;
      }
    }
    else
    {
      // Sipe upwards
      hint = _swipeUpwardsMessage;
    }

    
    // The result is empty when the crossing count exceeds 2, and the request is still created with
    // that empty string.
    return hint;
  }
}
