/*
 * Sizes each player's random-polar net visual from the ball's score every frame. With no saved
 * stroke input, players that are receiving or serving but not yet aiming get a scale of twice the
 * score-based radial error. Every local aiming player gets the same scale. Its toroid
 * displacement, however, uses that error multiplied by a factor taken from the aim's normalized
 * swipe speed.
 */
using Entitas;
using UnityEngine;

public class TrajectoryTargetNetVisualSizeSystem : IExecuteSystem
{
  private readonly GameContext _gameContext;
  private readonly IGroup<GameEntity> _ballGroup;
  private readonly IGroup<GameEntity> _pendingStrokeGroup;
  private readonly IGroup<GameEntity> _aimingGroup;
  private readonly IGroup<GameEntity> _savedStrokeInputGroup;
  private readonly GameplayParameters _gameplayParameters;

  public TrajectoryTargetNetVisualSizeSystem(GameContext gameContext, InputContext inputContext, GameplayConfig gameplayConfig)
  {
    _gameplayParameters = gameplayConfig.Parameters;
    _gameContext = gameContext;
    _ballGroup = gameContext.GetGroup(GameMatcher.AllOf(
    GameMatcher.Ball, 
    GameMatcher.BallScore, 
    GameMatcher.Clock));
    _pendingStrokeGroup = gameContext.GetGroup(GameMatcher
      .AllOf(GameMatcher.Player)
      .AnyOf(GameMatcher.Receiver, GameMatcher.Serving)
      .NoneOf(GameMatcher.Aim));
    _aimingGroup = gameContext.GetGroup(GameMatcher
      .AllOf(GameMatcher.Aim, GameMatcher.LocalPlayer));
    _savedStrokeInputGroup = gameContext.GetGroup(GameMatcher.SavedStrokeInput);
  }
  
  public void Execute()
  {
    foreach (var ball in _ballGroup)
    {
      SetupRandomVisualSize(ball);
    }
  }

  private void SetupRandomVisualSize(GameEntity ballEntity)
  {
    // Any saved stroke input skips the pre-aim sizing and leaves only the aiming branch below.
    if (_savedStrokeInputGroup.count == 0)
    {
      foreach (var pendingStroke in _pendingStrokeGroup)
      {
        foreach (var randomTarget in _gameContext.GetEntitiesWithRandomPolarNetVisual(pendingStroke.player.Id))
        {
          var radialError = _gameplayParameters.RadialErrorWithScoreTerm(ballEntity.ballScore.Score);
          randomTarget.randomPolarNetVisual.Visual.Scale = 2 * radialError;
          // Example: a radial error of 0.75 gives scale 1.5 and displacement 2·0.75 − 1 = 0.5. Any
          // error below 0.5 gives a negative displacement.
          randomTarget.randomPolarNetVisual.SetToroidRadialDisplacement(2 * radialError - 1);
        }
      }
    }

    // This runs whether or not saved input exists. With several balls, the last ball processed
    // sets the final values.
    foreach (var aiming in _aimingGroup)
    {
      foreach (var randomTarget in _gameContext.GetEntitiesWithRandomPolarNetVisual(aiming.player.Id))
          {
              var radialError = _gameplayParameters.RadialErrorWithScoreTerm(ballEntity.ballScore.Score);
              var effectiveError = _gameplayParameters.
                RadialStdDevErrorMultiplierWithInputNormalizedSpeed(aiming.aim.NormalizedSpeed) * radialError;
              randomTarget.randomPolarNetVisual.Visual.Scale = 2 * radialError;
              // Scale keeps the raw error, and only the displacement uses effectiveError. For
              // example, a multiplier of 0.5 with error 0.8 gives scale 1.6 and displacement −0.2.
              randomTarget.randomPolarNetVisual.SetToroidRadialDisplacement(2 * effectiveError - 1);
          }
    }
  }
}
