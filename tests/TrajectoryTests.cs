using UnityEngine;
using Xunit;

public class TrajectoryTests {
  [Fact]
  public void PlannedShotFromAHeightLandsOnTheTargetAndBouncesOn() {
    // A terminal speed of 10 km/s leaves almost no drag: the flight is the plain parabola under g.
    var constants = new TrajectoryMath.WorldConstants(1f, -9.8f, new Vector3(0f, -10000f, 0f));
    var start = new Vector3(0f, 1f, -10f);
    var target = new Vector3(2f, 0f, 10f);
    var planner = new TrajectoryPlanner(constants);

    Vector3 velocity = planner.CalculateInitialVelocityToReachTarget(
        new TrajectoryPlanner.InitialStateWithTarget(start, target, 25f), false, out bool success);

    Assert.True(success);
    Assert.Equal(25f, velocity.magnitude, 1);
    Vector3 landing = planner.CalculateTargetPosition(new TrajectoryPlanner.InitialStateWithDirection(start, velocity));
    Assert.True((landing - target).magnitude < 0.05f);

    // The ball flies the planned arc: the first bounce is at the target, after the time that
    // gravity gives for the fall, y(t) = 1 + vy t - 4.9 t² = 0.
    var ball = new BallTrajectory(start, velocity, new Vector3(0.7f, 0.6f, 0.7f), constants);
    float fall = (velocity.y + Mathf.Sqrt(velocity.y * velocity.y + 4f * 4.9f * 1f)) / 9.8f;
    Assert.Equal(fall, ball.TimeTillNthBounce(1), 2);
    Assert.True((ball.PositionAtTime(ball.TimeTillNthBounce(1)) - target).magnitude < 0.05f);

    // It comes to rest on the ground, further along the same line, and stays there.
    Vector3 rest = ball.PositionAtTime(100f);
    Assert.Equal(0f, rest.y, 3);
    Assert.True(rest.z > target.z);
    Assert.Equal(0.1f * (rest.z - start.z), rest.x, 2);
    Assert.Equal(Vector3.zero, ball.VelocityAtTime(100f));
  }
}
