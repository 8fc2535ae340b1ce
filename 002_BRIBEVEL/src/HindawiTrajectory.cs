/*
 * Describes one flight segment, from launch to landing, under the given WorldConstants. The first
 * constructor computes the landing time and landing point from the launch state; the second takes
 * them ready-made. Time queries are clamped to the flight. VelocityJustBeforeLanding supplies the
 * velocity that the bouncing classes feed into the bounce calculation for the next segment.
 */
using UnityEngine;
using static TrajectoryMath;

public partial class HindawiTrajectory
{
    protected float _timeToLand;
    public Vector3 VelocityJustBeforeLanding
    {
        get {
            return WorldSpaceVelocityAtTime(_constants, _initialVelocity_w, _timeToLand);
        }
    }
    public Vector3 InitialPosition
    {
        get
        {
            return _initialPosition_w;
        }
    }
    public Vector3 TargetPosition
    {
        get
        {
            return _targetPosition_w;
        }
    }
    public Vector3 InitialVelocity
    {
        get
        {
            return _initialVelocity_w;
        }
    }
    public PlaneBasis PlaneBasis
    {
        get
        {
            return _plane;
        }
    }
    public WorldConstants Constants
    {
        get
        {
            return _constants;
        }
    }
    public float TimeToLand
    {
        get
        {
            return _timeToLand;
        }
    }

    public Vector3 PositionAtTime(float time)
    {
        time = ClampTime(time);
        return WorldSpacePositionAtTime(_constants, _initialPosition_w, _initialVelocity_w, time);
    }

    public Vector3 VelocityAtTime(float time)
    {
        time = ClampTime(time);
        return WorldSpaceVelocityAtTime(_constants, _initialVelocity_w, time);
    }

    public HindawiTrajectory(Vector3 initialPos, Vector3 initialVelocity, WorldConstants constants)
    {
        _initialPosition_w = initialPos;
        _initialVelocity_w = initialVelocity;
        _constants = constants;
        // Fills _timeToLand and _targetPosition_w, which every time query and TargetPosition
        // depend on.
        GivenInitialVelocitySetupShotData(_constants, initialPos, initialVelocity, out _timeToLand, out _targetPosition_w);
        // Builds a basis from the terminal velocity and the launch velocity; PlaneBasis exposes
        // it.
        _plane = SetBitangentOrthonormalAxis(_constants.TerminalVelocity, initialVelocity);
    }

    public HindawiTrajectory(Vector3 initialPos, Vector3 targetPos, Vector3 initialVelocity, float timeToLand, WorldConstants constants)
    {
        _initialPosition_w = initialPos;
        _targetPosition_w = targetPos;
        _initialVelocity_w = initialVelocity;
        _constants = constants;
        _plane = SetBitangentOrthonormalAxis(_constants.TerminalVelocity, initialVelocity);
        _timeToLand = timeToLand;
    }

    /// <summary>
    /// Keeps queries inside the flight. For example, with a 0.8 s flight, time 1.2 returns the
    /// landing state and -0.1 returns the launch state.
    /// </summary>
    private float ClampTime(float time)
    {
        if (time > _timeToLand)
        {
            return _timeToLand;
        } else if (time < 0) {
            return 0;
        }
        return time;
    }
}
