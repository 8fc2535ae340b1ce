/*
 * Computes a ball's score for balls in flight that have a stroke contact, on frames where a throw
 * or receive-ball input exists. A throw sets the total to the thrower's serve accuracy and zeroes
 * the parts. A receive passes the receiver's position, the contact and flight data and the
 * player's attributes to StrokeUtil.GetRallyScore, then stores the truncated results.
 */
using Entitas;
using UnityEngine;

public class BallScoreSystem : IExecuteSystem
{
    private readonly GameContext _gameContext;

    private readonly IGroup<GameEntity> _ballGroup;
    private readonly IGroup<InputEntity> _throwGroup;
    private readonly IGroup<InputEntity> _receiveBallGroup;

    public BallScoreSystem(GameContext gameContext, InputContext inputContext)
    {
        _gameContext = gameContext;

        _ballGroup = gameContext.GetGroup(GameMatcher.AllOf(
            GameMatcher.Ball, 
            GameMatcher.BallScore,
            GameMatcher.FlightState,
            GameMatcher.StrokeContact));

        _throwGroup = inputContext.GetGroup(InputMatcher.ThrowInput);
        _receiveBallGroup = inputContext.GetGroup(InputMatcher.ReceiveBallInput);
    }

    public void Execute()
    {
        foreach(GameEntity ball in _ballGroup)
        {
            BallComponent ballComponent = ball.ball;
            BallScoreComponent ballScore = ball.ballScore;
            FlightStateComponent flightState = ball.flightState;
            StrokeContactComponent strokeContact = ball.strokeContact;

            // These start values feed GetRallyScore by ref. With no throw input it receives
            // accuracy 1 and zeros; otherwise it receives whatever the throw loop or an earlier
            // receive input left.
            float accuracy = 1f;
            float speed = 0;
            float bounce = 0f;
            float receiver = 0;
            float timing = 0;

            foreach(InputEntity throwInput in _throwGroup)
            {
                // SingleEntity expects exactly one player entity indexed under the input's owner
                // id.
                GameplayAttributesComponent gameplayAttributes = _gameContext.GetEntitiesWithPlayer(throwInput.throwInput.OwnerId).SingleEntity().gameplayAttributes;
                accuracy = gameplayAttributes.CharacterAttributes.ServeAttributes.Accuracy;
                ballScore.Score = (int)accuracy;
                ballScore.ScoreSpeed = (int)speed;
                ballScore.ScoreDistance = (int)receiver;
                ballScore.ScoreHeight = (int)bounce;
                ballScore.ScoreHandicapTime = (int)timing;
            }

            foreach(InputEntity receiveBallInput in _receiveBallGroup)
            {
                GameEntity player = _gameContext.GetEntitiesWithPlayer(receiveBallInput.receiveBallInput.OwnerId).SingleEntity();
                GameplayAttributesComponent gameplayAttributes = player.gameplayAttributes;

                // The scoring position is chosen in priority order: a locked player's movement
                // target beats a ball-reception point, which beats the current position.
                Vector3 playerPosition = player.position.Position;
                if (player.hasBallReception)
                {
                    playerPosition = player.ballReception.Position;
                }
                if (player.isLockedMovement && player.hasMovement)
                {
                    playerPosition = player.movement.TargetPosition; 
                }               

                // The contact time is ticks times the scaled fixed step. For example, 30 ticks at
                // 0.02 gives 0.6 seconds. Flight timing is taken from the time until the first
                // bounce.
                StrokeUtil.GetRallyScore(
                    playerPosition,
                    strokeContact.StrokePoint,
                    flightState.Constants.Power,
                    strokeContact.TicksFromInitialPosition * _gameContext.timeScale.scaledFixedDeltaTime,
                    flightState.Trajectory().TimeTillNthBounce(1),
                    flightState.InitialPosition,
                    strokeContact.ScoreVariables,
                    gameplayAttributes,
                    ref accuracy,
                    ref speed,
                    ref receiver,
                    ref bounce,
                    ref timing);
                
                // Results are stored as ints, so fractions are truncated toward zero; 7.9 becomes
                // 7.
                ballScore.Score = (int)accuracy;
                ballScore.ScoreSpeed = (int)speed;
                ballScore.ScoreDistance = (int)receiver;
                ballScore.ScoreHeight = (int)bounce;
                ballScore.ScoreHandicapTime = (int)timing;
            }
        }
    }
}
