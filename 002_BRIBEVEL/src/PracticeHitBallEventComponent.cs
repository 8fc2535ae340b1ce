using Entitas;
using Entitas.CodeGeneration.Attributes;

    [Game]
    public class PracticeHitBallEventComponent : IComponent
    {
        /// <summary>
        /// Per-hit record: speeds, distance, height, player and landing positions, inbounds result and points awarded.
        /// </summary>
        public float BallSpeed;
        public float BallSpeedOut;
        public float Distance;
        public float BallHeight;
        public UnityEngine.Vector3 PlayerPosition;
        public UnityEngine.Vector3 BallLandingPosition;
        public bool BallLandedInbounds;
        public int BallPoints;
    }
