/*
 * Event data: elapsed time, total points and counts of balls with and without points.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

    [Game]
    public class PracticeInterruptEventComponent : IComponent
    {
        public long ElapsedTime;
        public int TotalPoints;
        public int BallsWithPoints;
        public int BallsWithoutPoints;
    }
