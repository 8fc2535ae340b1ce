// Stand-in for the Unity engine (UnityEngine): Time, advanced by PlayerLoop.Tick. Game time follows
// the frames the host runs (timeScale applied); realtimeSinceStartup is the sum of the frames'
// unscaled durations, so runs and replays see the same values.
namespace UnityEngine {
  public static class Time {
    internal static float s_Time;
    internal static float s_DeltaTime;
    internal static float s_UnscaledTime;
    internal static float s_UnscaledDeltaTime;
    internal static float s_FixedTime;
    internal static float s_LevelLoadTime;
    internal static float s_SmoothDeltaTime;
    internal static bool s_InFixedTimeStep;
    static int s_FrameCount;
    static float s_FixedDeltaTime = 0.02f;

    internal static void BeginFrame(float unscaledDelta) {
      s_FrameCount++;
      if (unscaledDelta < 0f) unscaledDelta = 0f;
      s_UnscaledDeltaTime = unscaledDelta;
      s_UnscaledTime += unscaledDelta;
      s_DeltaTime = System.Math.Min(unscaledDelta, maximumDeltaTime) * timeScale;
      s_Time += s_DeltaTime;
      s_SmoothDeltaTime = s_FrameCount == 1 ? s_DeltaTime : s_SmoothDeltaTime + (s_DeltaTime - s_SmoothDeltaTime) * 0.2f;
    }

    internal static void ResetAll() {
      s_Time = s_DeltaTime = s_UnscaledTime = s_UnscaledDeltaTime = s_FixedTime = s_LevelLoadTime = s_SmoothDeltaTime = 0f;
      s_FrameCount = 0;
      s_InFixedTimeStep = false;
      s_FixedDeltaTime = 0.02f;
      timeScale = 1f;
      maximumDeltaTime = 1f / 3f;
    }

    // Marks a level load (timeSinceLevelLoad counts from here).
    internal static void MarkLevelLoaded() { s_LevelLoadTime = s_Time; }

    public static float time => s_InFixedTimeStep ? s_FixedTime : s_Time;
    public static float deltaTime => s_InFixedTimeStep ? s_FixedDeltaTime : s_DeltaTime;
    public static float unscaledTime => s_UnscaledTime;
    public static float unscaledDeltaTime => s_UnscaledDeltaTime;
    public static float smoothDeltaTime => s_SmoothDeltaTime;
    public static float fixedTime => s_FixedTime;
    /// <summary>
    /// fixedUnscaledTime and fixedUnscaledDeltaTime return the same values as fixedTime and
    /// fixedDeltaTime here. In Unity they do not depend on timeScale.
    /// </summary>
    public static float fixedUnscaledTime => s_FixedTime;
    public static float fixedUnscaledDeltaTime => s_FixedDeltaTime;
    public static float fixedDeltaTime { get => s_FixedDeltaTime; set => s_FixedDeltaTime = System.Math.Max(value, 0.0001f); }
    public static float maximumDeltaTime { get; set; } = 1f / 3f;
    public static float timeScale { get; set; } = 1f;
    public static int frameCount => s_FrameCount;
    public static int renderedFrameCount => s_FrameCount;
    public static float realtimeSinceStartup => s_UnscaledTime;
    public static float timeSinceLevelLoad => s_Time - s_LevelLoadTime;
    public static bool inFixedTimeStep => s_InFixedTimeStep;
    /// <summary>
    /// captureFramerate is only stored, and BeginFrame never reads it. In Unity, a value above zero
    /// makes each frame's deltaTime 1 / captureFramerate.
    /// </summary>
    public static int captureFramerate { get; set; }
  }
}
