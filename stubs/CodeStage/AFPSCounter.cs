// Stand-in for Advanced FPS Counter (CodeStage.AdvancedFPSCounter): the counter component with
// its FPS and memory counters, measured from the player loop's frame times and the process's
// memory; nothing is drawn. Its enums (FPSLevel, OperationMode, LabelAnchor) are the first
// commit's own file, 002_BRIBEVEL/src/CodeStage/AdvancedFPSCounter/AdvancedFPSCounterTypes.cs.
using System;
using UnityEngine;

namespace CodeStage.AdvancedFPSCounter {
  public class AFPSCounter : MonoBehaviour {
    private static AFPSCounter instance;

    public readonly FPSCounterData fpsCounter = new FPSCounterData();
    public readonly MemoryCounterData memoryCounter = new MemoryCounterData();

    // The counter a scene holds; with none yet, one is made on its own GameObject.
    public static AFPSCounter Instance {
      get {
        if (instance == null) {
          instance = new GameObject("Advanced FPS Counter").AddComponent<AFPSCounter>();
        }
        return instance;
      }
    }

    private void Awake() {
      if (instance == null) {
        instance = this;
      }
    }

    private void Update() {
      fpsCounter.AddFrame(Time.unscaledDeltaTime);
    }

    private void OnDestroy() {
      if (instance == this) {
        instance = null;
      }
    }
  }

  // Frames per second: the average since the last ResetAverage and the lowest and highest single
  // frame since the last ResetMinMax, as of the last Refresh; -1 before any frame.
  public class FPSCounterData {
    private int averageFrames;
    private float averageTime;
    private float minimum = -1f;
    private float maximum = -1f;

    public int LastAverageValue { get; private set; }
    public int LastMinimumValue { get; private set; } = -1;
    public int LastMaximumValue { get; private set; } = -1;

    internal void AddFrame(float deltaTime) {
      if (deltaTime <= 0f) {
        return;
      }
      averageFrames++;
      averageTime += deltaTime;
      var fps = 1f / deltaTime;
      if (minimum < 0f || fps < minimum) {
        minimum = fps;
      }
      if (maximum < 0f || fps > maximum) {
        maximum = fps;
      }
    }

    public void Refresh() {
      LastAverageValue = averageTime > 0f ? (int)Math.Round(averageFrames / averageTime) : 0;
      LastMinimumValue = minimum < 0f ? -1 : (int)Math.Round(minimum);
      LastMaximumValue = maximum < 0f ? -1 : (int)Math.Round(maximum);
    }

    public void ResetAverage() {
      averageFrames = 0;
      averageTime = 0f;
    }

    public void ResetMinMax(bool withoutDelay = false) {
      minimum = -1f;
      maximum = -1f;
    }
  }

  // Memory in bytes as of the last Refresh: the managed heap (Mono), the rest of the process's
  // working set (Allocated) and the memory available to the process (Total).
  public class MemoryCounterData {
    public long LastTotalValue { get; private set; }
    public long LastAllocatedValue { get; private set; }
    public long LastMonoValue { get; private set; }

    public void Refresh() {
      LastMonoValue = GC.GetTotalMemory(false);
      LastAllocatedValue = Math.Max(0L, Environment.WorkingSet - LastMonoValue);
      LastTotalValue = GC.GetGCMemoryInfo().TotalAvailableMemoryBytes;
    }
  }
}
