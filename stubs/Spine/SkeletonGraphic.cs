// Stand-in for the Spine runtime for Unity (Spine.Unity). The project names the namespace (usings
// in the tutorial and tour selection view controllers) and calls nothing in it; this plain
// skeleton component, which animates and draws nothing, gives it its place.
namespace Spine.Unity {
  public class SkeletonGraphic : UnityEngine.MonoBehaviour {
  }
}
