/*
 * Places each player's target marker on the ground plane every frame. While a saved stroke input
 * exists, local aiming players who are neither stroker nor showing the trajectory during the swipe
 * move their targets to the aim's original target point. With neither saved nor live stroke input,
 * pending receivers, servers and serving players keep their targets under their own root position.
 */
using Entitas;
using UnityEngine;

public class TrajectoryTargetVisualPositionSystem : IExecuteSystem
{
  private readonly GameContext _gameContext;
  private readonly IGroup<GameEntity> _aimingGroup;
  private readonly IGroup<GameEntity> _pendingStrokeGroup;
  private readonly IGroup<GameEntity> _savedStrokeInputGroup;
  private readonly IGroup<InputEntity> _strokeInputGroup;

  public TrajectoryTargetVisualPositionSystem(GameContext gameContext, InputContext inputContext)
  {
    _gameContext = gameContext;
    _aimingGroup = gameContext.GetGroup(GameMatcher
    .AllOf(GameMatcher.LocalPlayer, GameMatcher.Aim, GameMatcher.Player)
    .NoneOf(GameMatcher.Stroker, GameMatcher.ShowTrajectoryDuringSwipe));
    _pendingStrokeGroup = gameContext.GetGroup(GameMatcher
      .AllOf(GameMatcher.Player, GameMatcher.RootTransform)
      .AnyOf(GameMatcher.Receiver, GameMatcher.Serving, GameMatcher.Server)
      .NoneOf(GameMatcher.Stroking, GameMatcher.ShowTrajectoryDuringSwipe));
    _savedStrokeInputGroup = gameContext.GetGroup(GameMatcher.SavedStrokeInput);
    _strokeInputGroup = inputContext.GetGroup(InputMatcher.StrokeInput);
  }

  public void Execute()
  {
    // UpdateRandomPolar runs once per saved input entity, so several saved inputs set the same
    // positions repeatedly.
    foreach (var savedInput in _savedStrokeInputGroup)
    {
      UpdateRandomPolar();
    }

    // Any live or saved stroke input stops the targets from following the players.
    if (_savedStrokeInputGroup.count == 0 && _strokeInputGroup.count == 0)
      foreach (var pendingStroke in _pendingStrokeGroup)
      {
        foreach (var entity in _gameContext.GetEntitiesWithTarget(pendingStroke.player.Id))
        {
          // y is pinned to 0.001, and only x and z follow the player.
          entity.rootTransform.Transform.position = new Vector3(pendingStroke.rootTransform.Transform.position.x, 0.001f, pendingStroke.rootTransform.Transform.position.z);
        }
      }
  }

  void UpdateRandomPolar()
  {
    foreach (var aiming in _aimingGroup)
    {
      // A TimeToLand of 0.01 or less is skipped, leaving the target where it was.
      if (aiming.aim.TimeToLand > 0.01f)
      {
        foreach (var entity in _gameContext.GetEntitiesWithTarget(aiming.player.Id))
        {
          entity.rootTransform.Transform.position = new Vector3(aiming.aim.OriginalTargetPosition.x, 0.001f, aiming.aim.OriginalTargetPosition.z);  
        }
      }
    }
  }
}
