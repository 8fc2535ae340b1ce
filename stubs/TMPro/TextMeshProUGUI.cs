// Stand-in for TextMesh Pro (TMPro). The project names the namespace (a using in MatchFactory.cs)
// and calls nothing in it; this plain text component, which draws nothing, gives it its place.
namespace TMPro {
  public class TextMeshProUGUI : UnityEngine.MonoBehaviour {
  }
}
