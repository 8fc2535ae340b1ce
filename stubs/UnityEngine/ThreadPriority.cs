// Stand-in for the Unity engine (UnityEngine): ThreadPriority, named by Application.backgroundLoadingPriority.
namespace UnityEngine {
  public enum ThreadPriority {
    Low = 0,
    BelowNormal = 1,
    Normal = 2,
    High = 4,
  }
}
