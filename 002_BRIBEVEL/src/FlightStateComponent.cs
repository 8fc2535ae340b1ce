/*
 * Stores the launch state of one ball flight: start position, velocity, restitution, world
 * constants, in-flight radius and net height, next to its NewTennisBallTrajectory. The let and
 * net-crossing answers are read from that trajectory instead of being stored. Copy builds a new
 * component with the same field values. ToString formats the state and several trajectory queries
 * for logging.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

[Game, Timeout, History]
public partial class FlightStateComponent : IComponent
{
    public Vector3 InitialPosition;
    public Vector3 InitialVelocity;
    public Vector3 Restitution;
    public TrajectoryMath.WorldConstants Constants;
    public float RadiusInFlight;
    public float NetHeight;
    public NewTennisBallTrajectory Trajectory1;
    /// <summary>
    /// Always computed from Trajectory1; the setter stores nothing, so assigning this property has
    /// no effect on later reads.
    /// </summary>
    public bool IsLet {
        get {
            return Trajectory1.IsLet();
        }

        set {

        }
    }

    /// <summary>
    /// Like IsLet, this value comes only from Trajectory1.CrossNet().
    /// </summary>
    public bool CrossNet
    {
        get {
            return Trajectory1.CrossNet();
        }

        set {

        }
    }

    public NewTennisBallTrajectory Trajectory()
    {
        return Trajectory1;
    }

    public FlightStateComponent Copy()
    {
        return new FlightStateComponent
        {
            InitialPosition = InitialPosition,
            InitialVelocity = InitialVelocity,
            Restitution = Restitution,
            Constants = Constants,
            RadiusInFlight = RadiusInFlight,
            NetHeight = NetHeight,
            Trajectory1 = Trajectory1
        };
    }

    public override string ToString()
    {
        // Calls four trajectory queries, so Trajectory1 must be set before logging.
        return $"[FlightStateComponent] InitialPosition {InitialPosition}, InitialVelocity {InitialVelocity}, Restitution {Restitution}, " + 
            $"Power {Constants.Power}, NetHeight {NetHeight}, ClearsNet {Trajectory1.ClearsNet()}, CrossNet {Trajectory1.CrossNet()}, " +
            $"CrossNetTime {Trajectory1.CrossNetTime()}, IsLet {Trajectory1.IsLet()}";
    }
}
