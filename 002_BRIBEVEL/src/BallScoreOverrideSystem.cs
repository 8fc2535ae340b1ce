/*
 * Overwrites a ball's score with a fixed value taken from a BallScoreOverride entity. It does this
 * for balls in flight that have a stroke contact, and only on frames where a throw or receive-ball
 * input exists. The owner id comes from the input entities, and each matching override entity sets
 * the total and four partial scores in place.
 */
using Entitas;
using UnityEngine;

public class BallScoreOverrideSystem : IExecuteSystem
{
    private readonly GameContext _gameContext;

    private readonly IGroup<GameEntity> _ballGroup;
    private readonly IGroup<InputEntity> _throwGroup;
    private readonly IGroup<InputEntity> _receiveBallGroup;

    public BallScoreOverrideSystem(GameContext gameContext, InputContext inputContext)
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
            // At least one group is non-empty here, so one of the loops below always assigns
            // ownerId and the -1 default never reaches the lookup.
            if(_throwGroup.count > 0 || _receiveBallGroup.count > 0)
            {
                int ownerId = -1;

                foreach(InputEntity throwInput in _throwGroup)
                {
                    ownerId = throwInput.throwInput.OwnerId;
                }

                // This loop runs after the throw loop, so when both kinds of input exist the
                // receive-ball owner wins. Within each group, the last entity iterated wins.
                foreach(InputEntity receiveBallInput in _receiveBallGroup)
                {
                    ownerId = receiveBallInput.receiveBallInput.OwnerId;
                }

                foreach (GameEntity ballOverrideEntity in _gameContext.GetEntitiesWithBallScoreOverride(ownerId))
                {
                    BallScoreComponent ballScore = ball.ballScore;
                    int overrideValue = ballOverrideEntity.ballScoreOverride.Value;
                    // Each partial score is a quarter of the total, truncated. An override of 10
                    // gives 2.5, so every part is 2 and the parts sum to 8.
                    float fourth = overrideValue / 4f;

                    int speed = (int) fourth;
                    int height = (int) fourth;
                    int distance = (int) fourth;
                    int handicaptime = (int) fourth;

                    ballScore.Score = overrideValue;
                    ballScore.ScoreSpeed = speed;
                    ballScore.ScoreDistance = distance;
                    ballScore.ScoreHeight = height;
                    ballScore.ScoreHandicapTime = handicaptime;
                }
            }
        }
    }
}
