// Stand-in for the Unity engine (UnityEngine): canvases, canvas groups and fonts. Plain: values
// kept, nothing drawn.
namespace UnityEngine {
  public class Canvas : Behaviour {
    /// <summary>Nothing is laid out, so there is nothing to bring up to date.</summary>
    public static void ForceUpdateCanvases() {
    }
  }

  public class CanvasGroup : Behaviour {
    public float alpha { get; set; } = 1f;
    public bool interactable { get; set; } = true;
    public bool blocksRaycasts { get; set; } = true;
  }

  public static class RectTransformUtility {
    /// <summary>The camera's screen point; with no camera (an overlay canvas) the world point itself.</summary>
    public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) {
      if (cam == null) return new Vector2(worldPoint.x, worldPoint.y);
      Vector3 screen = cam.WorldToScreenPoint(worldPoint);
      return new Vector2(screen.x, screen.y);
    }
  }

  public enum FontStyle {
    Normal = 0,
    Bold = 1,
    Italic = 2,
    BoldAndItalic = 3,
  }
}

namespace UnityEngine.UI {
  public class AspectRatioFitter : UnityEngine.EventSystems.UIBehaviour {
    public float aspectRatio { get; set; } = 1f;
  }
}
