/*
 * Scores practice shots by where the ball first bounces. For each local ball in flight, it finds
 * the frame in which the trajectory passes its first bounce, hides the ball and tests the bounce
 * point against every ground target. A hit raises a hit event on that target and lights only it; a
 * miss raises a miss event and counts a ball out on running score keepers. Either way, every
 * practice stroke is then marked expired.
 */
using Entitas;
using UnityEngine;

public class GroundTargetCollisionSystem : IExecuteSystem{
    private GameContext _gameContext;
    private IGroup<GameEntity> _groundTargetGroup;
    private IGroup<GameEntity> _ballGroup;
    private IGroup<GameEntity> _scoreKeeperGroup;
    private IGroup<GameEntity> _timeTrialStrokeGroup;

    public GroundTargetCollisionSystem(GameContext gameContext) {
        _gameContext = gameContext;
        _groundTargetGroup = gameContext.GetGroup(GameMatcher.GroundTargetVisual);
        _ballGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball, GameMatcher.FlightState, GameMatcher.Local));
        _scoreKeeperGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.PracticeScore).NoneOf(GameMatcher.PracticeEnded));
        _timeTrialStrokeGroup = gameContext.GetGroup(GameMatcher.PracticeStroke);
    }

    /// <summary>
    /// Tests only X and Z against the target's rectangle, with inclusive bounds. A center of (0, 0,
    /// 10) with size (4, 1, 2) accepts x from -2 to 2 and z from 9 to 11, at any height.
    /// </summary>
    private bool IsBallInsideTarget(Vector3 centerPos, Vector3 size, Vector3 ballPosition) {
        var minX = centerPos.x - size.x / 2;
        var maxX = centerPos.x + size.x / 2;
        var minZ = centerPos.z - size.z / 2;
        var maxZ = centerPos.z + size.z / 2;
        if (minX <= ballPosition.x && ballPosition.x <= maxX && minZ <= ballPosition.z && ballPosition.z <= maxZ) {
            return true;
        }
        return false;
    }

    public void Execute() {
        foreach (var ballEntity in _ballGroup) {
            var ball = ballEntity.ball;
            var flightStateComponent = ballEntity.flightState;
            var ballTrajectory = flightStateComponent.Trajectory();
            // The scaled fixed time step times the trajectory power gives the span of parametric
            // time checked for this frame.
            var slowMoProgress = _gameContext.timeScale.scaledFixedDeltaTime * flightStateComponent.Constants.Power;
            // True when prev <= bounce < current. For example, bounce 1.0, ParametricTime 1.03 and
            // step 0.05 give 0.98 <= 1.0 < 1.03, so the bounce is handled in one frame when
            // parametric time advances by that step.
            var isCrossingFirstBounce = ball.ParametricTime - slowMoProgress <= ballTrajectory.TimeTillNthBounce(1) && ballTrajectory.TimeTillNthBounce(1) < ball.ParametricTime;
            if (isCrossingFirstBounce) {
                var bounce = ballTrajectory.PositionAtTime(ballTrajectory.TimeTillNthBounce(1));
                GameEntity groundTargetEntity = null;
                ballEntity.isInvisible = true;
                foreach (var targetEntity in _groundTargetGroup) {
                    // If targets overlap, the last matching one in the loop wins.
                    if (IsBallInsideTarget(targetEntity.groundTargetVisual.Visual.GetPosition(), targetEntity.groundTargetVisual.Visual.GetLocalScale(), bounce)) {
                        groundTargetEntity = targetEntity;
                    }
                }

                if (groundTargetEntity != null) { //If it landed on a target
                    var points = groundTargetEntity.groundTargetVisual.Visual.GetPoints();
                    // A practice stroke entity must exist whenever a target is hit.
                    var speed = _timeTrialStrokeGroup.GetSingleEntity().practiceStroke.NormalizedSpeed;
                    var modifier = ballEntity.isPracticeNoPointsPerInputMultiplier ? 1 : PracticeUtil.GetPointsMultiplier(speed);
                    // Entitas Add throws if the target already holds a hit event, so that event
                    // must be removed before the same target is hit again.
                    groundTargetEntity.AddTargetHitEvent(groundTargetEntity.groundTargetVisual.Visual.GetPosition(), points, modifier);
                    groundTargetEntity.groundTargetVisual.Visual.LightUp();
                    foreach (var targetEntity in _groundTargetGroup) {
                        if (groundTargetEntity != targetEntity) {
                            targetEntity.groundTargetVisual.Visual.LightDown();
                        }
                    }
                }
                else { //If its miss
                    _gameContext.CreateEntity().AddTargetMissEvent(bounce);

                    foreach (var scoreEntity in _scoreKeeperGroup) {
                        scoreEntity.practiceScore.BallsOut += 1;
                    }
                }

                foreach (var trialStroke in _timeTrialStrokeGroup) {
                    trialStroke.isExpired = true;
                }
            }
        }
    }
}
