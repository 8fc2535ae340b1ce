/*
 * Samples a trajectory's positions at a fixed rate, from launch until the first landing. For a
 * shot that fails to clear the net, sampling stops where the ball reaches the net instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallTrajectoryPreview
{
    private List<TrajectoryStep> _steps;
    public List<TrajectoryStep> Steps
    {
        get { return _steps; }
        set { _steps = value; }
    }

    public BallTrajectoryPreview(float sampleRate, NewTennisBallTrajectory trajectory)
    {
        var stepPeriod = 1 / sampleRate;
        var presenceTime = trajectory.TimeTillNthBounce(1); //Cuanto tarda en llegar al suelo sin cruzar la red
        var stepCount = (int)(sampleRate * presenceTime);

        if (!trajectory.ClearsNet() && trajectory.CrossNetTime() < presenceTime) {
            presenceTime = Mathf.Max(0.0f, trajectory.CrossNetTime());
            stepCount = (int)(sampleRate * presenceTime);    
        }

        // Short flights still get about ten samples, because the period becomes a tenth of the
        // span.
        if (stepCount < 10) {
            stepPeriod = presenceTime / 10;
        }

        _steps = new List<TrajectoryStep>(stepCount);
        float time = 0;
        do
        {
            _steps.Add(new TrajectoryStep(trajectory.PositionAtTime(time), time));
            time += stepPeriod;
        } while (time < presenceTime);

        // For example, rate 10 over 1.25 s samples 0 to 1.2 and then adds the exact end, 1.25.
        if (time > presenceTime) {
            //at least 1 step completed if no loop earlier;
            _steps.Add(new TrajectoryStep(trajectory.PositionAtTime(presenceTime), presenceTime));
        }
    }
}
