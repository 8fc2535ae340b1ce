using Entitas;
using Entitas.CodeGeneration.Attributes;

    [Game]
    public class PracticeHitBallEventComponent : IComponent
    {
        /// <summary>
        /// Per-hit record: speeds, distance, height, inbounds result and points awarded.
        /// </summary>
        public float BallSpeed;
        public float BallSpeedOut;
        public float Distance;
        public float BallHeight;
        public bool BallLandedInbounds;
        public int BallPoints;
    }
