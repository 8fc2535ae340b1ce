using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in's objects and player loop are static: tests that run them share one collection.
[Collection("Engine")]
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
}
