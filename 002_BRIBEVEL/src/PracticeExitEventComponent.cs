/*
 * Event data with elapsed time, total points, counts of balls with and without points, and a
 * reason string.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

    [Game]
    public class PracticeExitEventComponent : IComponent
    {
        public long ElapsedTime;
        public int TotalPoints;
        public int BallsWithPoints;
        public int BallsWithoutPoints;
        public string Reason;
    }
