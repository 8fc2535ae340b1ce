/*
 * Shows a fading ellipse mark where a ball first bounces after crossing the net, drawing marks
 * from a pool of BallShade entities. Each frame it checks whether a ball's first bounce fell
 * within the last frame's step. If so, it takes one hidden shade, marks it Visible, shows it at
 * the bounce and gives it a timer. Visible shades get a transparency from their timer. Expired
 * shades are deactivated and lose Visible, which returns them to the pool.
 */
using Entitas;
using static OfficialReview;
using static Rules;
using UnityEngine;

public class BallShadeSystem : IExecuteSystem
{
    /// <summary>
    /// Starting timer value for a shown shade and the divisor used for its transparency.
    /// </summary>
    private const float BallShadeVisibilityTolerance = 3f;

    private readonly GameContext _context;
    private readonly IGroup<GameEntity> _group;
    private readonly IGroup<GameEntity> _availableGroup;
    private readonly IGroup<GameEntity> _expiredGroup;
    private readonly IGroup<GameEntity> _visibleGroup;

    public BallShadeSystem(GameContext context)
    {
        _context = context;
        _group = context.GetGroup(GameMatcher.AllOf(GameMatcher.FlightState, GameMatcher.InGame, GameMatcher.WarpedParametricTime));
        _availableGroup = context.GetGroup(GameMatcher.AllOf(GameMatcher.BallShade).NoneOf(GameMatcher.Visible));
        _expiredGroup = context.GetGroup(GameMatcher.AllOf(GameMatcher.BallShade, GameMatcher.Expired));
        _visibleGroup = context.GetGroup(GameMatcher.AllOf(GameMatcher.BallShade, GameMatcher.Timer, GameMatcher.Visible));
    }

    public void Execute()
    {
        foreach (var e in _group)
        {
            var flightState = e.flightState;
            var parametricTime = e.warpedParametricTime.ParametricTime;
            var trajectory = flightState.Trajectory();
            // Estimates the previous frame's parametric time by subtracting one frame step scaled
            // by time scale and power, then tests prev <= bounce < current. Example: current 1.02,
            // step 0.05, bounce 1.0 gives 0.97 <= 1.0 < 1.02, so the bounce happened this frame.
            var atFirstBounce = parametricTime - Time.deltaTime * _context.timeScale.Factor * flightState.Constants.Power <= trajectory.TimeTillNthBounce(1) && trajectory.TimeTillNthBounce(1) < parametricTime;
            if (atFirstBounce && flightState.Trajectory().CrossNet())
            {
                // Snapshot because setting isVisible removes the entity from the group; the break
                // uses just one shade per bounce, and with no hidden shade none is shown.
                foreach (var possibleShadeEntity in _availableGroup.GetEntities())
                {
                    var ballEllipse = GetBallEllipse(flightState);
                    possibleShadeEntity.isVisible = true;
                    possibleShadeEntity.ballShade.shade.gameObject.SetActive(true);
                    possibleShadeEntity.ballShade.shade.Show(ballEllipse);
                    possibleShadeEntity.AddTimer(BallShadeVisibilityTolerance);
                    break;
                }
            }
        }

        foreach (var visibleEntity in _visibleGroup)
        {
            // Simplifies to timer / 3; for example a timer of 1.5 gives 0.5.
            float t = 1f - (BallShadeVisibilityTolerance - visibleEntity.timer.Time) / BallShadeVisibilityTolerance;

            visibleEntity.ballShade.shade.SetTransparency(t);
        }

        // Snapshot because clearing isVisible changes group membership; the Expired flag itself is
        // left as it is.
        foreach (var expiredEntity in _expiredGroup.GetEntities())
        {
            expiredEntity.ballShade.shade.gameObject.SetActive(false);
            expiredEntity.isVisible = false;
        }
    }

    /// <summary>
    /// Builds the ellipse at the first bounce point, oriented along the normalized ground-plane
    /// velocity at that moment, with a fixed 0.08 by 0.12 size.
    /// </summary>
    private BallEllipse GetBallEllipse(FlightStateComponent flightState)
    {
        var trajectory = flightState.Trajectory();
        var timeOfFirstBounce = trajectory.TimeTillNthBounce(1);
        var firstBouncePosition = trajectory.PositionAtTime(timeOfFirstBounce).To2d();
        var firstBounceDirection = trajectory.VelocityAtTime(timeOfFirstBounce).To2d().normalized;
        var width = 0.08f;
        var height = 0.12f;
        var ballEllipse = new BallEllipse(firstBounceDirection, firstBouncePosition, width, height);

        return ballEllipse;
    }
}
