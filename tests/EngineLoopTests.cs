using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in's objects and player loop are static: tests that run them share one collection.
[Collection("PlayerLoop")]
public class EngineLoopTests {
  static void SetSerialized(object target, string field, object value) =>
    target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

  // A spinner prefab whose serialized reference points at its own child, as the inspector leaves it.
  static GameObject SpinnerPrefab(float degreesPerSecond) {
    var prefab = new GameObject("Spinner");
    prefab.SetActive(false);
    var icon = new GameObject("Icon", typeof(RectTransform));
    icon.transform.SetParent(prefab.transform, false);
    var spinner = prefab.AddComponent<Spinner>();
    SetSerialized(spinner, "_spinner", icon.GetComponent<RectTransform>());
    SetSerialized(spinner, "_rotateSpeed", degreesPerSecond);
    return prefab;
  }

  [Theory]
  [InlineData(30)]
  [InlineData(60)]
  public void SpinnerCopyTurnsByItsSpeedWhateverTheFrameRate(int framesPerSecond) {
    var prefab = SpinnerPrefab(90f);
    var copy = Object.Instantiate(prefab);
    copy.SetActive(true);

    PlayerLoop.RunFrames(framesPerSecond, 1f / framesPerSecond);

    Assert.Equal(90f, copy.transform.GetChild(0).localEulerAngles.z, 1);
    // The copy turns its own icon: the prefab's stays still.
    Assert.Equal(0f, prefab.transform.GetChild(0).localEulerAngles.z, 3);

    Object.Destroy(copy);
    PlayerLoop.Tick(0f);
    Assert.True(copy == null);
  }

  [Fact]
  public void CoroutineWrapperDispatchesOnLaterFramesAfterTheDelay() {
    var wrapper = new CoroutineWrapper("Dispatcher");
    float nextFrame = -1f, delayed = -1f;
    float start = Time.time;

    wrapper.DispatchAsync(() => nextFrame = Time.time - start);
    wrapper.DispatchAsync(() => delayed = Time.time - start, 0.5f);
    Assert.Equal(-1f, nextFrame);

    PlayerLoop.Tick(0.125f);
    Assert.Equal(0.125f, nextFrame, 4);
    Assert.Equal(-1f, delayed);

    PlayerLoop.RunFrames(2, 0.125f);
    Assert.Equal(-1f, delayed);
    PlayerLoop.Tick(0.125f);
    Assert.Equal(0.5f, delayed, 4);
  }

  // The line call: a ball mark that touches the line is in, one that stops short of it is out.
  [Theory]
  [InlineData(4.2f, 6f, true)]     // past the sideline by less than its half-width
  [InlineData(4.3f, 6f, false)]
  [InlineData(0f, 11.95f, true)]   // past the baseline by less than its half-length
  [InlineData(0f, 12.1f, false)]
  [InlineData(1f, 6f, true)]
  public void BallMarkTouchingTheLineIsIn(float x, float y, bool expected) {
    var inbounds = new Rect(-4.115f, 0f, 8.23f, 11.885f);
    var mark = new OfficialReview.BallEllipse(Vector2.up, new Vector2(x, y), 0.1f, 0.15f);
    Assert.Equal(expected, OfficialReview.BallLandedInsideCourt(mark, inbounds));
  }
}
