/*
 * Models a bouncing ball's path as a chain of HindawiTrajectory flight segments. Each segment
 * starts where the previous one landed, with the landing velocity passed through GetBounceVelocity
 * together with the restitution. The constructor walks this chain once to find when and where the
 * ball comes to rest, and queries at or after that time return the rest position and zero
 * velocity. Every other query rebuilds the chain from the launch on each call, summing segment
 * durations until it reaches the requested time or bounce count.
 */
using UnityEngine;
using static TrajectoryMath;

public partial class BallTrajectory : IBallTrajectory {
    protected readonly float _stopTime;
    public BallTrajectory(Vector3 initialPosition, Vector3 initialVelocity, Vector3 restitution, WorldConstants constants) {
        _initialPosition = initialPosition;
        _initialVelocity = initialVelocity;
        _restitution = restitution;
        _constants = constants;
        // Must run after the fields above are set, because the walk reads them.
        GetStoppedState(out _stopTime, out _stopPosition);
    }

    public Vector3 TerminalVelocity => _constants.TerminalVelocity;

    public Vector3 PositionAtTime(float time)
    {
        if (time >= _stopTime) {
            return _stopPosition;
        }

        float parametricTime = 0;
        return FindTrajectory(time, out parametricTime).PositionAtTime(parametricTime);
    }

    public Vector3 VelocityAtTime(float time)
    {
        if (time >= _stopTime) {
            return Vector3.zero;
        }

        float parametricTime = 0;
        return FindTrajectory(time, out parametricTime).VelocityAtTime(parametricTime);
    }

    /// <summary>
    /// Sums the flight times of the first n segments, so n of 0 or less gives 0. For example,
    /// durations 1.0, 0.6 and 0.36 give 1.6 for n = 2.
    /// </summary>
    public float TimeTillNthBounce(int n)
    {
        float timeToLand = 0f;
        Vector3 initialPos = _initialPosition;
        Vector3 initialVelocity = _initialVelocity;

        for (int i = 0; i < n; i++) {
            HindawiTrajectory partialTrajectory = new HindawiTrajectory(initialPos, initialVelocity, _constants);
            timeToLand += partialTrajectory.TimeToLand;
            initialPos = partialTrajectory.TargetPosition;
            initialVelocity = BallTrajectoryUtil.GetBounceVelocity(partialTrajectory.VelocityJustBeforeLanding, _restitution);
        }
        return timeToLand;
    }

    public float TimeTillBallOutOfGame() {
        // Two landings end the rally; a launch velocity whose To2d has zero length counts only its
        // first landing.
        int bounces = 2;
        if (_initialVelocity.To2d().sqrMagnitude == 0)
        {
            bounces = 1;
        }

        return TimeTillNthBounce(bounces);
    }

    /// <summary>
    /// Counts landings strictly before time, with time capped at the rest time. With durations 1.0
    /// and 0.6, time 1.3 gives 1, but time 1.0 gives 0 because the loop needs timeToLand &lt; time.
    /// </summary>
    public int BouncesTillTime(float time) {
        if (time >= _stopTime) {
            time = _stopTime;
        }

        float timeToLand = 0f;
        Vector3 initialPos = _initialPosition;
        Vector3 initialVelocity = _initialVelocity;

        HindawiTrajectory partialTrajectory = new HindawiTrajectory(initialPos, initialVelocity, _constants);
        timeToLand += partialTrajectory.TimeToLand;
        int bouncesUpToTime = 1;
        while (timeToLand < time) {
            initialPos = partialTrajectory.TargetPosition;
            initialVelocity = BallTrajectoryUtil.GetBounceVelocity(partialTrajectory.VelocityJustBeforeLanding, _restitution);
            partialTrajectory = new HindawiTrajectory(initialPos, initialVelocity, _constants);
            timeToLand += partialTrajectory.TimeToLand;
            bouncesUpToTime++;
        }
        return bouncesUpToTime - 1;
    }

    /// <summary>
    /// Returns the segment in flight at time, and through parametricTime the time since that
    /// segment launched. With durations 1.0 and 0.6, time 1.3 stops after the second segment
    /// (cumulative 1.6), steps back to 1.0 and yields 0.3. The &lt;= test sends a time that falls
    /// exactly on a landing to the next segment, at local time 0.
    /// </summary>
    private HindawiTrajectory FindTrajectory(float time, out float parametricTime) {
        if(time >= _stopTime) {
            return FindTrajectory(_stopTime, out parametricTime);
        }

        float timeToLand = 0f;
        Vector3 initialPos = _initialPosition;
        Vector3 initialVelocity = _initialVelocity;

        HindawiTrajectory partialTrajectory = new HindawiTrajectory(initialPos, initialVelocity, _constants);
        timeToLand += partialTrajectory.TimeToLand;
        while (timeToLand <= time)
        {
            initialPos = partialTrajectory.TargetPosition;
            initialVelocity = BallTrajectoryUtil.GetBounceVelocity(partialTrajectory.VelocityJustBeforeLanding, _restitution);
            partialTrajectory = new HindawiTrajectory(initialPos, initialVelocity, _constants);
            timeToLand += partialTrajectory.TimeToLand;
        }
        timeToLand -= partialTrajectory.TimeToLand; //time spent to reach this trajectory

        parametricTime = time - timeToLand;
        return partialTrajectory;
    }

    private void GetStoppedState(out float stopTime, out Vector3 stopPosition) {
        float timeToLand = 0f;
        Vector3 initialPos = _initialPosition;
        Vector3 initialVelocity = _initialVelocity;

        HindawiTrajectory partialTrajectory = new HindawiTrajectory(initialPos, initialVelocity, _constants);
        timeToLand += partialTrajectory.TimeToLand;
        // Keeps bouncing while the segment's launch speed is above 0.1 (0.01 squared) or its start
        // is higher than 0.01. A ball that already starts at rest ends with a stop time of 0.
        while (initialVelocity.sqrMagnitude > 0.01 || initialPos.y > 0.01) {
            initialPos = partialTrajectory.TargetPosition;
            initialVelocity = BallTrajectoryUtil.GetBounceVelocity(partialTrajectory.VelocityJustBeforeLanding, _restitution);
            partialTrajectory = new HindawiTrajectory(initialPos, initialVelocity, _constants);
            timeToLand += partialTrajectory.TimeToLand;
        }
        // Drops the last segment, which starts at the rest point, so stopTime is the moment the
        // ball reaches that point.
        timeToLand -= partialTrajectory.TimeToLand;
        stopTime = timeToLand;
        stopPosition = initialPos;
    }
}
