/*
 * Each frame, eases the gameplay camera's LookAt toward the opposing T position from the rules,
 * and its Follow toward a frame point. It also sets the camera to serving or rally mode depending
 * on whether the player has a Server component. For receivers the frame point is chosen in a fixed
 * order. The stroke contact point comes first, then the first bounce position, the ball reception
 * point, the movement target and finally the player's own position. Because the loops nest over
 * cameras, balls and players, each extra ball or player applies another easing step in the same
 * frame.
 */
using DG.Tweening;
using Entitas;

public class CameraSystem : IExecuteSystem
{
    private readonly GameplayConfig _config;
    private readonly IGroup<GameEntity> _cameraGroup;
    private readonly IGroup<GameEntity> _playerGroup;
    private readonly IGroup<GameEntity> _ballGroup;
    private readonly IGroup<GameStateEntity> _rulesGroup;

    public CameraSystem(GameplayConfig config, GameContext gameContext, GameStateContext gameStateContext)
    {
        _config = config;
        _rulesGroup = gameStateContext.GetGroup(GameStateMatcher.AllOf(GameStateMatcher.Rules));
        _cameraGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.GameplayCamera));
        _playerGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Player, GameMatcher.CameraAnchor, GameMatcher.RootTransform, GameMatcher.Position));
        _ballGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball));
    }
    
    public void Execute()
    {
        foreach (var cameraEntity in _cameraGroup)
        {
            foreach (var ballEntity in _ballGroup) 
            {
                foreach (var playerEntity in _playerGroup)
                {
                    // Mode follows the last player iterated.
                    if (playerEntity.hasServer)
                    {
                        cameraEntity.gameplayCamera.Mode = CameraMode.ServingCamera;
                    }
                    else
                    {
                        cameraEntity.gameplayCamera.Mode = CameraMode.RallyCamera;
                    }
                    // Reads the single rules entity to find the T position opposite the player.
                    var opposingTPosition = _rulesGroup.GetSingleEntity().rules.Rules.GetOpposingTPosition(playerEntity.position.Position);
                    // Lerp factor is speed times frame time; speed 5 at 0.02 seconds gives 0.1,
                    // closing 10% of the gap per frame, and Vector3.Lerp clamps factors above 1.
                    cameraEntity.gameplayCamera.LookAt = UnityEngine.Vector3.Lerp(cameraEntity.gameplayCamera.LookAt,
                        opposingTPosition, _config.CameraParameters.LookLerpSpeed * UnityEngine.Time.deltaTime);
                    var framePointWithLocalPlayer = playerEntity.position.Position;
                    // Non-receivers are framed on their own position; receivers look toward where
                    // the ball will be met.
                    if (playerEntity.isReceiver)
                    {
                        if (ballEntity.hasStrokeContact)
                        {
                            framePointWithLocalPlayer = ballEntity.strokeContact.StrokePoint;
                        }else if (ballEntity.hasFlightState)
                        {
                            // Without contact, frames the first bounce point of the current
                            // trajectory.
                            framePointWithLocalPlayer = ballEntity.flightState.Trajectory()
                                .PositionAtTime(ballEntity.flightState.Trajectory().TimeTillNthBounce(1));

                        } else if (playerEntity.hasBallReception)
                        {
                            framePointWithLocalPlayer = playerEntity.ballReception.Position;
                        } else if (playerEntity.hasMovement)
                        {
                            framePointWithLocalPlayer = playerEntity.movement.TargetPosition;
                        }
                        else
                        {
                            framePointWithLocalPlayer = playerEntity.position.Position;
                        }
                    }

                    // Uses the follow lerp speed, separate from the look speed above.
                    cameraEntity.gameplayCamera.Follow = UnityEngine.Vector3.Lerp(cameraEntity.gameplayCamera.Follow,
                        framePointWithLocalPlayer, _config.CameraParameters.FollowLerpSpeed * UnityEngine.Time.deltaTime);
                }
            }
        }
    }
}
