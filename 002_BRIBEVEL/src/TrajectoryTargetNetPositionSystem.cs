/*
 * Builds the net projection line for the local aiming player while a struck ball exists. It
 * samples 20 points across the net just above its height. For each point it solves where the aimed
 * arc, with drag constant K and terminal speed, meets that point. The resulting list goes to the
 * player's random-polar net visual. Getv0y derives the vertical launch speed from the stroke
 * height, TimeToLand, K and terminal speed. GetPosition solves a quadratic in the tangent of the
 * launch angle to place each projected point.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

public class TrajectoryTargetNetPositionSystem : IExecuteSystem
{
  private readonly GameContext _gameContext;
  private readonly IGroup<GameEntity> _ballGroup;
  private readonly IGroup<GameEntity> _aimingGroup;
  private readonly IGroup<GameStateEntity> _courtGroup;

  /// <summary>
  /// This is a float, so i / (_samples − 1) is float division. With 20 samples the lerp parameter
  /// steps by 1/19, from 0 to 1.
  /// </summary>
  private float _samples = 20f; // Number of points to generate in the arc

  public TrajectoryTargetNetPositionSystem(GameContext gameContext, GameStateContext gameStateContext)
  {
    _gameContext = gameContext;
    _ballGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball, GameMatcher.BallScore, GameMatcher.Clock, GameMatcher.StrokeContact));
    _aimingGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.LocalPlayer, GameMatcher.Aim));
    _courtGroup = gameStateContext.GetGroup(GameStateMatcher.AllOf(GameStateMatcher.CourtTerrain, GameStateMatcher.Rules));
  }

  public void Execute()
  {
    foreach (var ball in _ballGroup)
    {
      foreach (var aiming in _aimingGroup)
      {
        foreach (var courtTerrain in _courtGroup)
        {
          Vector3 deuceSideNetPoint = courtTerrain.rules.Rules.GetNetDeucePoint();
          Vector3 adSideNetPoint = courtTerrain.rules.Rules.GetNetAdPoint();

          // Only K and TerminalVelocity of these constants are read below.
          var worldConstants = new TrajectoryMath.WorldConstants(1, -9.8f, courtTerrain.courtTerrain.TerminalVelocity);
          var vInf = worldConstants.TerminalVelocity.magnitude;
          var v0y = Getv0y(worldConstants.K, aiming.aim.TimeToLand, vInf, ball.strokeContact.StrokePoint);

          var positions = new List<Vector3>();

          for (var i = 0; i < _samples; i++)
          {
            // The sweep starts 3 units inside each net end, running from the deuce point's x + 3
            // to the ad point's x − 3.
            var netX = Mathf.Lerp(deuceSideNetPoint.x + 3, adSideNetPoint.x - 3, i / (_samples - 1));
            // Each sample sits 0.034 above the expanded net height at that x, with z = 0.
            var netPos = new Vector3(netX, courtTerrain.rules.Rules.TennisCourtProperties.GetExpandedNetHeight(netX) + 0.034f, 0);
            var projectedNetPoint = GetPosition(worldConstants.K, aiming.aim.TimeToLand, vInf, v0y, ball.strokeContact.StrokePoint, netPos);
            positions.Add(projectedNetPoint);
          }

          if (positions.Count == 0) Logger.LogWarning("No valid points for projection mesh!");

          // Only net visuals registered to the aiming player's id receive the points.
          foreach (var entity in _gameContext.GetEntitiesWithRandomPolarNetVisual(aiming.player.Id))
          {
            entity.randomPolarNetVisual.Visual.UpdateNetProjection(positions);
          }
        }
        
      }
    }
  }

  private float Getv0y(float k, float timeToLand, float vInf, Vector3 ballInitialPosition)
  {
    // Example: stroke height 1, k 1, TimeToLand 1 and vInf 10 give v0y = −1·2/1 + 1·1·10 = 8.
    return (-ballInitialPosition.y * (1 + k * timeToLand))/timeToLand + k * timeToLand * vInf;
  }

  private Vector3 GetPosition(float k, float timeToLand, float vInf, float v0y, 
  Vector3 ballInitialPosition, Vector3 netPosition)
  {
      Vector2 projectedNetPointPosition = Vector2.zero;
      float net_height = netPosition.y - ballInitialPosition.y;
      float net_dist = (ballInitialPosition - netPosition).To2d().magnitude;

      // This is the discriminant of h·u² − d(k·h + v0y)·u + d²·k·(v0y + vInf) = 0, with u = tan θ,
      // h = net_height and d = net_dist. If it is negative, the point stays at zero.
      float disc = net_dist * net_dist * (k * net_height + v0y) * (k * net_height + v0y) - 4 * net_height * net_dist * net_dist * k * (v0y + vInf);

      if (disc >= 0)
      {
          float sqrt_disc = Mathf.Sqrt(disc);
          float tan_theta1 = (net_dist * (k * net_height + v0y) + sqrt_disc) / (2 * net_height);
          float tan_theta2 = (net_dist * (k * net_height + v0y) - sqrt_disc) / (2 * net_height);

          // The first root is tried first, and the second only when the first is not positive.
          // When neither is positive, the result is the zero vector.
          if (tan_theta1 > 0)
          {
              // The tangent is scaled by T / (1 + kT) and used as a distance from the stroke point
              // towards the net point in 2D.
              float projectedTime1 = tan_theta1 * timeToLand / (1 + k * timeToLand);
              projectedNetPointPosition = ballInitialPosition.To2d() + (netPosition - ballInitialPosition).To2d().normalized * projectedTime1;
          }
          else if (tan_theta2 > 0)
          {
              float projectedTime2 = tan_theta2 * timeToLand / (1 + k * timeToLand);
              projectedNetPointPosition = ballInitialPosition.To2d() + (netPosition - ballInitialPosition).To2d().normalized * projectedTime2;
          }
      }
      return projectedNetPointPosition.To3d();
  }
}
