/*
 * Builds a debug HUD text each frame and shows it on every DebugHud entity. The text comes from
 * the latest swipe measurement and the latest scores of balls owned by remote players. Swipe text
 * and score text each carry a Time.time stamp. A line is shown only while fewer than
 * _messageShowTime seconds have passed since its stamp, and CleanInternalStrings empties a text
 * once that window has passed.
 */
using Entitas;
using UnityEngine;

public class DebugHUDSystem : IExecuteSystem
{
    private GameContext _gameContext;
    private GameplayConfig _gameplayConfig;

    private readonly IGroup<GameEntity> _debugHudGroup;
    private readonly IGroup<GameEntity> _swipeGroup;
    private readonly IGroup<GameEntity> _swipeTimeGroup;

    private float _swipeTimestamp;
    private float _scoresTimestamp;
    private string _swipeText;
    private string _adjustedScoreText;
    private string _rawScoreText;

    private readonly IGroup<InputEntity> _inputBallScoreTriggerGroup;
    private readonly IGroup<GameEntity> _ballGroup;

    /// <summary>
    /// Window in seconds: a stamp at 10.0 keeps its text visible until Time.time reaches 13.0.
    /// </summary>
    private float _messageShowTime = 3f;

    private const string _plusSign = "+";
    private const string _minusSign = "-";

    public DebugHUDSystem(GameContext gameContext, InputContext inputContext, GameplayConfig gameplayConfig)
    {
        _gameContext = gameContext;
        _gameplayConfig = gameplayConfig;

        _debugHudGroup = gameContext.GetGroup(GameMatcher.DebugHud);
        _swipeGroup = gameContext.GetGroup(GameMatcher.Swipe);
        _swipeTimeGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.LocalPlayer, GameMatcher.Aim, GameMatcher.SwipeTime));
        _inputBallScoreTriggerGroup = inputContext.GetGroup(InputMatcher.AnyOf(InputMatcher.ThrowInput, InputMatcher.ReceiveBallInput));
        _ballGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.BallScore, GameMatcher.BallAdjustedScore, GameMatcher.Owner));
    }

    public void Execute()
    {
        foreach (var g in _debugHudGroup.GetEntities())
        {
            var debugHud = g.debugHud;

            foreach (var s in _swipeGroup)
            {
                var swipe = s.swipe;

                // Swipe text is recomputed only while a Swipe entity and a local player with Aim
                // and SwipeTime exist at the same time. When several match, the last one processed
                // wins.
                foreach (var aimE in _swipeTimeGroup.GetEntities())
                {
                    // The buffer's speed is scaled by 1000 and printed with an ms suffix.
                    // NormalizedSpeed is scaled by 100 and printed as a percent, so 0.75 shows as
                    // 75%.
                    var time = 1000f * swipe.Buffer.GetSpeed();
                    var normalizedSpeed = 100 * aimE.aim.NormalizedSpeed;
                    _swipeText = GetSwipeText(time, normalizedSpeed);

                    _swipeTimestamp = Time.time;
                    _scoresTimestamp = Time.time; // at the same time
                }
            }

            // A throw or receive-ball input restarts the score window without recomputing any
            // scores.
            foreach (var inE in _inputBallScoreTriggerGroup)
            {
                _scoresTimestamp = Time.time;
            }

            foreach (var ball in _ballGroup)
            {
                var ballOwnerEntity = _gameContext.GetEntitiesWithPlayer(ball.owner.Id).SingleEntity();
                if (ballOwnerEntity.isRemote)
                {
                    _adjustedScoreText = GetAdjustedScore(ball.ballScore.Score, ball.ballAdjustedScore.BallAngleScore, ball.ballAdjustedScore.InputPositionScore);
                    _rawScoreText = GetBallScore(ball.ballScore.Score, ball.ballScore.ScoreHeight, ball.ballScore.ScoreDistance, ball.ballScore.ScoreSpeed, ball.ballScore.ScoreHandicapTime);
                }
            }

            // Emptying expired texts here means that a later input which restarts the score window
            // shows empty lines, not scores older than the window.
            CleanInternalStrings();

            debugHud.View.Show(GetDebugString());
        }
    }

    /// <summary>
    /// Puts the swipe line above the adjusted-score and raw-score lines, each only inside its
    /// window. With only the swipe window open, the result is the swipe text followed by a newline.
    /// </summary>
    string GetDebugString()
    {
        string debugString = string.Empty;

        var currentTime = Time.time;
        if (currentTime - _scoresTimestamp < _messageShowTime)
        {
            debugString = AppendString(_adjustedScoreText, _rawScoreText);
        }

        if (currentTime - _swipeTimestamp < _messageShowTime)
        {
            debugString = AppendString(_swipeText, debugString);
        }

        return debugString;
    }

    void CleanInternalStrings()
    {
        var currentTime = Time.time;
        if (currentTime - _scoresTimestamp >= _messageShowTime)
        {
            _adjustedScoreText = string.Empty;
            _rawScoreText = string.Empty;
        }

        if (currentTime - _swipeTimestamp >= _messageShowTime)
        {
            _swipeText = string.Empty;
        }
    }

    string AppendString(string appendee, string old)
    {
        return $"{appendee}\n{old}";
    }

    string GetAdjustedScore(float ballScore, float angleAdjustment, float inputPositionAdjustment)
    {
        // Percentages are relative to the final total. For example, score 50, angle 5 and input -5
        // give a final 50, shown as angle: +5 (10%) and input: -5 (-10%).
        float finalBallScore = ballScore + angleAdjustment + inputPositionAdjustment;

        return $"adjusted score {finalBallScore:0.} =   sc:{ballScore:0.}   angle: {GetParcela(angleAdjustment)} ({100 * angleAdjustment /finalBallScore:0.}%)   input: {GetParcela(inputPositionAdjustment)} ({100 * inputPositionAdjustment /finalBallScore:0.}%)";
    }

    string GetBallScore(float ballScore, float heightScore, float distanceScore, float speedScore, float scoreHandicap)
    {
        // Distance and speed percentages divide by the fixed values 40 and 60, so a distance of 20
        // shows as +20 (50%).
        return $"score {ballScore:0.} =   h: {heightScore:0.}   dist.: {GetParcela(distanceScore)} ({100 * distanceScore/40:0.}%)   speed: {GetParcela(speedScore)} ({100 * speedScore/60:0.}%)   handicap: {scoreHandicap:0.}";
    }

    string GetSwipeText(float time, float normalizedSpeed)
    {
        return $"Swipe Time: {time:0.00}ms   &   Norm Speed: {normalizedSpeed:0}%";
    }

    /// <summary>
    /// Writes an explicit sign before the rounded absolute value: -3.6 gives -4 and 0 gives +0.
    /// </summary>
    string GetParcela(float value)
    {
        return $"{GetSignString(value)}{GetAbsValue(value):0.}";
    }

    string GetSignString(float value)
    {
        return value < 0 ? _minusSign : _plusSign;
    }

    float GetAbsValue(float value)
    {
        return value < 0 ? -value : value;
    }
}
