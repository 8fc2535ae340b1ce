using Entitas;
using UnityEngine;

/// <summary>
/// Advances each clocked ball along its trajectory by parametric time.
/// </summary>
public class BallParametricMovementSystem : IExecuteSystem
{
    private readonly GameContext _context;
    private readonly IGroup<GameEntity> _group;

    public BallParametricMovementSystem(GameContext context)
    {
        _context = context;
        _group = context.GetGroup(GameMatcher.AllOf(GameMatcher.Ball, GameMatcher.Clock, GameMatcher.Clockable, GameMatcher.FlightState));
    }

	public void Execute()
	{
		foreach (var entity in _group)
		{
			var flightComponent = entity.flightState;
			NewTennisBallTrajectory trajectory = flightComponent.Trajectory();
			var ballComponent = entity.ball;

			// Power scales playback speed; the same step is used to turn bounce times into ticks
			// when scheduling launches.
			ballComponent.ParametricTime += flightComponent.Constants.Power * _context.timeScale.scaledFixedDeltaTime;
            // Only for trajectories not marked as crossing the net: once the ball passes the net
            // position, its terminal velocity becomes -22 so it drops faster.
            if (!trajectory.CrossNet() && trajectory.CrossedNetAtTime(ballComponent.ParametricTime))
			{
				var constants = flightComponent.Constants;
                constants.TerminalVelocity = new Vector3(0, -22, 0);
                flightComponent.Constants = constants;
            }
		}	
	}
}
