using UnityEngine;
using Xunit;

// The ball's flight under the match's drag model (TrajectoryMath over its world constants): a
// shot aimed at a target lands there at the time to land, and the safe shot the bots and the
// planner use clears the net.
public class ShotTests {
  static readonly TrajectoryMath.WorldConstants Constants =
    new TrajectoryMath.WorldConstants(1f, -9.8f, new Vector3(0f, -22f, 0f));

  [Fact]
  public void AimedShotLandsOnTargetAtTimeToLand() {
    var start = new Vector3(0.5f, 1f, -11f);
    var target = new Vector3(-2f, 0f, 8f);
    var velocity = TrajectoryMath.GetWorldSpaceInitialVelocity(Constants, start, target, 1.3f);

    var landed = TrajectoryMath.WorldSpacePositionAtTime(Constants, start, velocity, 1.3f);
    Assert.True((landed - target).magnitude < 0.01f, landed.ToString());
    // Before the time to land the ball is still in the air.
    Assert.True(TrajectoryMath.WorldSpacePositionAtTime(Constants, start, velocity, 0.65f).y > 0.5f);
  }

  [Fact]
  public void SafeShotClearsTheNet() {
    var start = new Vector3(0f, 0.6f, -10f);
    var target = new Vector3(0f, 0f, 3f);
    const float netHeight = 0.914f;

    float time = TrajectoryMath.MakeSafeShot(start, target, netHeight, Constants);
    var velocity = TrajectoryMath.GetWorldSpaceInitialVelocity(Constants, start, target, time);
    float netTime = TrajectoryMath.NetCrossTime(start, velocity, Constants);

    Assert.InRange(netTime, 0f, time);
    Assert.True(TrajectoryMath.ShotClearsNetWorldSpace(Constants, start, netTime, netHeight, velocity.y));
    var atNet = TrajectoryMath.WorldSpacePositionAtTime(Constants, start, velocity, netTime);
    Assert.True(Mathf.Abs(atNet.z) < 0.05f && atNet.y > netHeight, atNet.ToString());
  }
}
