/*
 * Gameplay enums for input messages, strokes, teams, tennis events and UI messages.
 */
using System;

public enum InputMessageType
{
    EmojiInput = 0,
    ForfeitInput = 1,
    StrokeInput = 2,
    MoveInput = 3,
    ThrowInput = 4,
    ReceiveBallInput = 5,
    TimeToOpponentStrikeInput = 6,
    InvalidInput = 7,
}

/// <summary>
/// One bit per value, so a stroke combines traits, e.g. Forehand | Strong is 8 + 2048 = 2056.
/// </summary>
[Flags]
public enum StrokeType
{
    None = 0,
    Service = 1,
    Smash = 2,
    Backhand = 4,
    Forehand = 8,
    CloseToBody = 16,
    Optimal = 32,
    Far = 64,
    SuperFar = 128,
    Volley = 256,
    Weak = 512,
    Medium = 1024,
    Strong = 2048,
    StepBack = 4096,
}

public enum Team
{
    None = 0,
    A = 1,
    B = 2,
}

/// <summary>
/// Several events can be set together, e.g. Stroke | FirstBounce is 64 + 2048 = 2112.
/// </summary>
[Flags]
public enum TennisEvent
{
    None = 0,
    Let = 1,
    Fault = 2,
    ThrowBall = 4,
    DidntServe = 8,
    FirstServe = 16,
    SecondServe = 32,
    Stroke = 64,
    Score = 128,
    LostPoint = 256,
    StartPoint = 512,
    MatchEnded = 1024,
    FirstBounce = 2048,
}

public enum UIMessageType
{
    MessageScoreChanged = 0,
    MessageServeSpeed = 1,
    MessageLet = 2,
    Message2ndServe = 3,
    MessageMatchPoint = 4,
    MessageGameEnded = 5,
    MessageRegular = 6,
}
