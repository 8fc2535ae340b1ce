// Stand-in for the Unity engine (UnityEngine): the immediate-mode GUI and gizmos. Plain: nothing
// is drawn and no control is ever pressed; each control hands back the value it was given.
namespace UnityEngine {
  public class GUIStyleState {
    public Texture2D background { get; set; }
    public Color textColor { get; set; }
  }

  public class GUIStyle {
    public GUIStyle() {
    }

    public GUIStyle(GUIStyle other) {
      fontSize = other.fontSize;
      fontStyle = other.fontStyle;
      fixedWidth = other.fixedWidth;
      fixedHeight = other.fixedHeight;
      richText = other.richText;
      padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
      normal = new GUIStyleState { background = other.normal.background, textColor = other.normal.textColor };
    }

    public int fontSize { get; set; }
    public FontStyle fontStyle { get; set; }
    public float fixedWidth { get; set; }
    public float fixedHeight { get; set; }
    public bool richText { get; set; }
    public RectOffset padding { get; set; } = new RectOffset();
    public GUIStyleState normal { get; set; } = new GUIStyleState();
  }

  public class GUISkin : ScriptableObject {
    public GUIStyle label { get; set; } = new GUIStyle();
    public GUIStyle button { get; set; } = new GUIStyle();
    public GUIStyle toggle { get; set; } = new GUIStyle();
    public GUIStyle box { get; set; } = new GUIStyle();
    public GUIStyle textField { get; set; } = new GUIStyle();
    public GUIStyle verticalScrollbar { get; set; } = new GUIStyle();
    public GUIStyle verticalScrollbarThumb { get; set; } = new GUIStyle();
    public GUIStyle horizontalScrollbar { get; set; } = new GUIStyle();
    public GUIStyle horizontalScrollbarThumb { get; set; } = new GUIStyle();
  }

  public static class GUI {
    private static GUISkin _skin;

    public static GUISkin skin {
      get => _skin ?? (_skin = ScriptableObject.CreateInstance<GUISkin>());
      set => _skin = value;
    }

    public static Color color { get; set; } = Color.white;
    public static Color backgroundColor { get; set; } = Color.white;

    public static void Label(Rect position, string text) {
    }
  }

  public sealed class GUILayoutOption {
    internal GUILayoutOption(float value) {
      Value = value;
    }

    internal float Value { get; }
  }

  public static class GUILayout {
    public static GUILayoutOption Width(float width) => new GUILayoutOption(width);

    public static void BeginArea(Rect screenRect) {
    }

    public static void EndArea() {
    }

    public static void BeginHorizontal(params GUILayoutOption[] options) {
    }

    public static void EndHorizontal() {
    }

    public static void BeginVertical(params GUILayoutOption[] options) {
    }

    public static void EndVertical() {
    }

    public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;

    public static void EndScrollView() {
    }

    public static void Space(float pixels) {
    }

    public static void FlexibleSpace() {
    }

    public static void Label(string text, params GUILayoutOption[] options) {
    }

    public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) {
    }

    public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) {
    }

    public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => false;

    public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) => value;

    public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) => text;

    public static string TextArea(string text, GUIStyle style, params GUILayoutOption[] options) => text;

    public static int SelectionGrid(int selected, string[] texts, int xCount, GUIStyle style, params GUILayoutOption[] options) => selected;
  }

  public static class Gizmos {
    public static Color color { get; set; } = Color.white;

    public static void DrawLine(Vector3 from, Vector3 to) {
    }

    public static void DrawWireSphere(Vector3 center, float radius) {
    }

    public static void DrawWireCube(Vector3 center, Vector3 size) {
    }
  }
}
