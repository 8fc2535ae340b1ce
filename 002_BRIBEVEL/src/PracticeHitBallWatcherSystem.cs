/*
 * Records a practice hit-ball event at the moment of a stroke. Execute acts only when a practice
 * score keeper, a positioned local player, a ball in stroke contact and a stroke input all exist.
 * It then creates one event entity for every combination of them, copying the contact
 * measurements, the player position, the landing point, the in-bounds flag and the current score.
 */
using Entitas;
using UnityEngine;

/// <summary>
/// Create an event when stroke happens
/// </summary>
public class PracticeHitBallWatcherSystem : IExecuteSystem
{
    private IGroup<InputEntity> _strokeGroup;
    private IGroup<GameEntity> _ballBeforeStrokeGroup;
    private IGroup<GameEntity> _scoreKeeperGroup;
    private IGroup<GameEntity> _localPlayerGroup;
    private GameContext _gameContext;

    public PracticeHitBallWatcherSystem(
        GameContext gameContext,
        InputContext inputContext
        )
    {
        _gameContext = gameContext;
        _strokeGroup = inputContext.GetGroup(InputMatcher.StrokeInput);
        // Only balls carrying StrokeContact count, so an event needs a stroke input and a
        // contacted ball in the same frame.
        _ballBeforeStrokeGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.StrokeContact, GameMatcher.Ball));
        _scoreKeeperGroup = gameContext.GetGroup(GameMatcher.PracticeScore);
        _localPlayerGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Player, GameMatcher.LocalPlayer, GameMatcher.Position));
    }

    public void Execute()
    {
        foreach (var scoreKeeperEnt in _scoreKeeperGroup)
        {
            foreach(var playerEnt in _localPlayerGroup)
            {
                foreach (var ballEnt in _ballBeforeStrokeGroup)
                {
                    foreach (var strokeEnt in _strokeGroup)
                    {
                        // assign data
                        float hitPointSpeed = ballEnt.strokeContact.ScoreVariables.BallSpeedAtStrokePosition;
                        // Only the magnitude of the stroke's initial velocity is kept, not its
                        // direction.
                        float strokeInitialVelocity = strokeEnt.strokeInput.InitialVelocity.magnitude;
                        float strokeDistance = ballEnt.strokeContact.ScoreVariables.StrokeDistance;
                        float ballHeight = ballEnt.strokeContact.ScoreVariables.BallHeight;
                        Vector3 postion = playerEnt.position.Position;
                        var trajectory = ballEnt.flightState.Trajectory();
                        // The landing point is taken at the time returned by TimeTillNthBounce(1)
                        // on the ball's current trajectory.
                        float landTime = trajectory.TimeTillNthBounce(1);
                        Vector3 landPosition = trajectory.PositionAtTime(landTime); // landing position vector
                        bool isLandInBounds = ballEnt.isLandInbounds;
                        // The score is read as it stands in this frame, after whatever earlier
                        // systems have done to it.
                        int score = scoreKeeperEnt.practiceScore.Score;

                        // create event
                        var practiceHitBallEvent = _gameContext.CreateEntity();
                        practiceHitBallEvent.AddPracticeHitBallEvent(
                            hitPointSpeed,
                            strokeInitialVelocity,
                            strokeDistance,
                            ballHeight,
                            postion,
                            landPosition,
                            isLandInBounds,
                            score
                        );
                    }
                }
            }
        }
    }
}
