using UnityEngine;

public partial class ReceiveStrategy
{
    /// <summary>
    /// One sampled point of the ball's flight where the player could meet it: the parametric time
    /// (seconds × Power), the ball's position and velocity there, whether it is taken before the
    /// bounce, the axis the receive positions are laid along and the angle with the net.
    /// </summary>
    public class BallPositionData
    {
        public float ParametricTime;
        public Vector3 BallPosition;
        public Vector3 BallVelocity;
        public bool IsVolley;
        public Vector3 rAxis;
        public float PositioningAngleWithNet;
    }

    /// <summary>
    /// Where the player starts running to a receive from, how fast it runs, and how long (in
    /// seconds) it cannot move before that.
    /// </summary>
    public class PlayerStartReceiveState
    {
        public Vector3 Position;
        public float Speed;
        public float TimeUnableToReceive;
    }

    public partial class ScoreData
    {
        // Where the character stands to meet the ball
        public Vector3 CharacterReceivePosition;

        // The ball position this score was computed for
        public readonly BallPositionData BallPositionData;
    }

    public partial class FreezeData
    {
        // Where the player stands to receive, and where it meets the ball
        public Vector3 ReceivePosition;
        public Vector3 StrokePoint;
    }

    public partial class LetFreezeData
    {
        // Where the player was heading before the let changed the ball's flight
        public Vector3 BeforeLetReceivePosition;
    }
}
