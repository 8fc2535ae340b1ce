/*
 * Fills in the Aim of players who use swipe regions, from the current swipe. The swipe's end
 * points are projected onto the ground through the gameplay camera to give an aim direction. The
 * swipe length places a target point along that direction, measured from where the ball would
 * clear the net. The height of the swipe's start on screen sets a normalized speed, which picks a
 * time-to-land between the fastest reachable one and 2.5.
 */
using Entitas;
using UnityEngine;

public class SwipeRegionsAimSystem : IExecuteSystem
{
    readonly GameplayConfig _gameplayConfig;
    readonly IGroup<GameEntity> _ballGroup;
    readonly IGroup<GameEntity> _cameraGroup;
    readonly IGroup<GameEntity> _swipeGroup;
    readonly IGroup<GameEntity> _playerGroup;
    readonly IGroup<GameStateEntity> _rulesGroup;

    public SwipeRegionsAimSystem(GameplayConfig gameplayConfig, GameContext gameContext, GameStateContext gameStateContext)
    {
        _gameplayConfig = gameplayConfig;
        _ballGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball, GameMatcher.StrokeContact));
        _cameraGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.GameplayCamera));
        _swipeGroup = gameContext.GetGroup(GameMatcher.Swipe);
        _playerGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Team, GameMatcher.Aim, GameMatcher.SwipeRegions, GameMatcher.GameplayAttributes));
        _rulesGroup = gameStateContext.GetGroup(GameStateMatcher.AllOf(GameStateMatcher.Rules));
    }

    public void Execute()
    {
        // Update runs for every combination of rules state, stroke-contact ball, swipe, camera and
        // matching player; if any of these groups is empty, nothing is aimed.
        foreach (GameStateEntity gameStateEntity in _rulesGroup)
        {
            foreach (var ball in _ballGroup)
            {
                foreach (var swipeEntity in _swipeGroup)
                {
                    foreach (var cameraEntity in _cameraGroup)
                    {
                        foreach (var team in _playerGroup)
                        {
                            Update(team, ball, cameraEntity.gameplayCamera.Camera, swipeEntity.swipe, gameStateEntity);
                        }
                    }
                }
            }
        }
    }

    void Update(GameEntity playerEntity, GameEntity ballEntity, Camera camera, SwipeComponent swipe, GameStateEntity gameStateEntity)
    {
        RulesComponent rulesComponent = gameStateEntity.rules;
        BallComponent ball = ballEntity.ball;
        Vector3 strokePoint = ballEntity.strokeContact.StrokePoint;
        float maxShotSpeed = playerEntity.gameplayAttributes.MaxShotSpeed;

        // nomalize speed
        float normalizedSpeed = _gameplayConfig.SwipeRegionsParameters.GetSpeedNormalizedWithScreenRegion(swipe.Buffer.GetFirstPoint().y / Screen.height);
        float ballNetHeightRatio = GetBallNetHeight();

        TrajectoryMath.WorldConstants constants = new TrajectoryMath.WorldConstants(1, -9.8f, gameStateEntity.courtTerrain.TerminalVelocity);
        TrajectoryPlanner planner = new TrajectoryPlanner(constants);

        // Both points lie on the y = 0 plane, so the aim direction is horizontal.
        Vector3 aimDirection = ConvertToWorldPosition(camera, swipe.Buffer.GetLastPoint()) - ConvertToWorldPosition(camera, swipe.Buffer.GetFirstPoint());
        float scale = 1.2f;
        // Serving players get 0.66 instead of 1.2, which shortens how far the target moves per
        // unit of swipe length.
        if (playerEntity.isServing)
        {
            scale = 0.66f;
        }

        float swipeLength = _gameplayConfig.SwipeDirectHelpingParameters.LengthNormalizationWithSwipeLength(swipe.Buffer.GetSwipeVector().magnitude);
        Vector3 targetPosition = GetTargetPosition(aimDirection, swipeLength, scale, ball.RadiusInFlight, strokePoint, rulesComponent);
        float initialTimeToLand = GetInitialTimeToLand(planner, aimDirection, targetPosition, constants, normalizedSpeed, maxShotSpeed, ball.RadiusInFlight, strokePoint, rulesComponent, ballNetHeightRatio);

        // Fields are assigned on the existing component rather than through ReplaceAim, so Entitas
        // raises no replaced event. OriginalTargetPosition starts equal to TargetPosition.
        AimComponent aim = playerEntity.aim;
        aim.AimDirection = aimDirection;
        aim.SwipeLength = swipeLength;
        aim.NormalizedSpeed = normalizedSpeed;
        aim.TimeToLand = initialTimeToLand;
        aim.TargetPosition = targetPosition;
        aim.OriginalTargetPosition = targetPosition;
    }

    Vector3 GetTargetPosition(Vector3 aimDirection, float swipeLength, float adjustedDirection, float ballFlightRadius, Vector3 strokePoint, RulesComponent rules)
    {
        float normalLaunchAngle = 54f;
        // Finds the net test point on the line from the stroke point toward strokePoint +
        // aimDirection, using this direction's net height and the ball radius. Its height is then
        // set to 0.
        Vector3 targetTestPosition = StrokeUtil.NetTestPosition((strokePoint + aimDirection).To2d(), strokePoint.To2d(), rules.Rules.GetNetHeight(aimDirection, strokePoint), ballFlightRadius);

        Vector3 netTestPosition = new Vector3(targetTestPosition.x, 0, targetTestPosition.z);

        float distance = 100f;
        // The target starts 100/54 ≈ 1.85 units before the net test point along the aim and
        // advances adjustedDirection/54 per unit of swipeLength. With 1.2 and a swipeLength of
        // 100, that is −1.85 + 2.22, about 0.37 beyond the net test point. A zero aim direction
        // normalizes to zero, leaving the target at the net test point.
        Vector3 minPoint = netTestPosition-(aimDirection.normalized * distance / normalLaunchAngle);
        Vector3 direction = (adjustedDirection * aimDirection.normalized) / normalLaunchAngle;
        Vector3 targetPosition = minPoint + (direction * swipeLength);

        Logger.Log("Target position: " + targetPosition.ToString("F2") + ", min: " + minPoint + ", max: "+ (minPoint + direction) + ", normalized: " + swipeLength);
        return targetPosition;
    }

    float GetBallNetHeight()
    {
        // Always 1, so the net clearance below is one ball radius above the net.
        return 1f;
    }

    float GetInitialTimeToLand(TrajectoryPlanner planner, Vector3 aimDirection, Vector3 targetPosition, TrajectoryMath.WorldConstants constants, float normalizedSpeed, float maxShotSpeed, float ballFlightRadius, Vector3 strokePoint, RulesComponent rules, float ballNetHeightRatio)
    {
        float netHeight = rules.Rules.GetNetHeight(aimDirection, strokePoint) + (ballNetHeightRatio * ballFlightRadius);

        float maxTime = 2.5f;
        float minTime = planner.CalculateMinTimeToLandToReachTarget(constants, new TrajectoryPlanner.InitialStateWithTarget(strokePoint, targetPosition, maxShotSpeed), netHeight);
        // Mathf.Lerp clamps t to 0..1. A normalizedSpeed of 1 gives the fastest time: the larger
        // of straight-line distance over max shot speed and the planner's minimum. A
        // normalizedSpeed of 0 gives 2.5. For example, distance 15, speed 30 (0.5), minTime 0.6
        // and normalizedSpeed 0.75 give 0.6 + 0.25 × 1.9 = 1.075.
        return Mathf.Lerp(Mathf.Max((targetPosition - strokePoint).magnitude / maxShotSpeed, minTime), maxTime, 1 - normalizedSpeed);
    }

    Vector3 ConvertToWorldPosition(Camera camera, Vector2 position)
    {
        Plane plane = new Plane(Vector3.up, Vector3.zero);
        float enter;
        Ray ray = camera.ScreenPointToRay(position);
        // Unity sets enter to 0 when the ray is parallel to the plane, so the returned point is
        // then the ray's origin.
        plane.Raycast(ray, out enter);
        return ray.GetPoint(enter);
    }
}
