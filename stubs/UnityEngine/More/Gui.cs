// Stand-in for the Unity engine (UnityEngine): the immediate-mode GUI and gizmos. Nothing is drawn.
// A host runs the GUI pass once a frame (GUI.RunPass: OnGUI of each active, enabled script), which
// notes the controls each script lays out; a click a host gives by label (GUI.Click) is reported
// by the button, toggle or selection-grid entry of that label in the next pass, and text a host
// types into the text field after a label (GUI.Type) is handed back by that field in the next pass.
// Otherwise each control hands back the value it was given.
using System.Collections.Generic;
using System.Linq;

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
      Note("label", text);
    }

    private static List<KeyValuePair<MonoBehaviour, List<string>>> _lastPass = new List<KeyValuePair<MonoBehaviour, List<string>>>();
    private static List<string> _drawing;
    private static string _click;
    private static KeyValuePair<string, string>? _typed;

    /// <summary>For a host: the frame's GUI pass. Each active, enabled script's OnGUI runs; a click or
    /// typed text given since the last pass is then spent.</summary>
    public static void RunPass() {
      var pass = new List<KeyValuePair<MonoBehaviour, List<string>>>();
      foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>()) {
        if (!script.m_OnEnableCalled || !script.m_Started || script.m_Destroyed) continue;
        _drawing = new List<string>();
        ScriptMessages.Call(script, "OnGUI");
        if (_drawing.Count > 0) pass.Add(new KeyValuePair<MonoBehaviour, List<string>>(script, _drawing));
      }
      _drawing = null;
      _click = null;
      _typed = null;
      _lastPass = pass;
    }

    /// <summary>For a host: each script that laid out controls in the last pass, with its controls (kind and text).</summary>
    public static IReadOnlyList<KeyValuePair<MonoBehaviour, List<string>>> LastPass => _lastPass;

    /// <summary>For a host: a click on the control of that label, reported in the next pass; false if no
    /// button, toggle or selection-grid entry of that label was laid out in the last pass.</summary>
    public static bool Click(string label) {
      if (!_lastPass.Any(p => p.Value.Any(c => c.StartsWith("button") && c.EndsWith(" " + Quote(label))))) return false;
      _click = label;
      return true;
    }

    /// <summary>For a host: text typed into the text field laid out right after the label of that text,
    /// handed back by the field in the next pass; false if the last pass had no such field.</summary>
    public static bool Type(string label, string text) {
      if (!_lastPass.Any(p => p.Value.Where((c, i) => i > 0 && c.StartsWith("text field ") && p.Value[i - 1] == "label " + Quote(label)).Any())) return false;
      _typed = new KeyValuePair<string, string>(label, text);
      return true;
    }

    // Notes a control laid out in the pass; a clickable one reports whether the click is its.
    internal static bool Note(string kind, string text, bool clickable = false) {
      _drawing?.Add((clickable ? "button" + (kind == "" ? "" : " (" + kind + ")") : kind) + " " + Quote(text));
      return clickable && Clicked(text);
    }

    // Whether the click given is on the control of that label; it is spent on the first one.
    internal static bool Clicked(string text) {
      if (_drawing == null || _click == null || _click != text) return false;
      _click = null;
      return true;
    }

    // A text field laid out in the pass: the text typed into it if it follows the label typed at, else its text.
    internal static string NoteTextField(string text) {
      if (_drawing != null && _typed != null && _drawing.Count > 0 && _drawing[_drawing.Count - 1] == "label " + Quote(_typed.Value.Key)) {
        text = _typed.Value.Value;
        _typed = null;
      }
      Note("text field", text);
      return text;
    }

    private static string Quote(string text) => "\"" + (text ?? "") + "\"";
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
      GUI.Note("label", text);
    }

    public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) {
      GUI.Note("label", text);
    }

    public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) {
    }

    public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.Note("", text, true);

    public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) =>
      GUI.Note(value ? "toggle on" : "toggle off", text, true) ? !value : value;

    public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.NoteTextField(text);

    public static string TextArea(string text, GUIStyle style, params GUILayoutOption[] options) {
      GUI.Note("text", text);
      return text;
    }

    public static int SelectionGrid(int selected, string[] texts, int xCount, GUIStyle style, params GUILayoutOption[] options) {
      for (int i = 0; i < texts.Length; i++)
        if (GUI.Clicked(texts[i])) selected = i;
      for (int i = 0; i < texts.Length; i++) GUI.Note(i == selected ? "selected" : "", texts[i], true);
      return selected;
    }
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
