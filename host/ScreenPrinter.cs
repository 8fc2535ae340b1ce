// What the player's screen shows, printed: each active view (a UI.View, or a Canvas) with its labels'
// text and its buttons' names and whether they can be clicked, indented by the hierarchy; then each
// script's IMGUI controls from the last GUI pass.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class ScreenPrinter {
  public static void Print(TextWriter output) {
    output.WriteLine("[Screen] frame " + Time.frameCount);
    foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
      Visit(root, 1, false, output);
    foreach (KeyValuePair<MonoBehaviour, List<string>> script in GUI.LastPass) {
      output.WriteLine("  GUI " + script.Key.GetType().Name + " (" + script.Key.name + ")");
      foreach (string control in script.Value) output.WriteLine("    " + Short(control));
    }
  }

  static void Visit(Transform t, int depth, bool inView, TextWriter output) {
    GameObject go = t.gameObject;
    if (!go.activeInHierarchy) return;
    string line = null;
    var view = go.GetComponent<UI.View>();
    if (view != null) line = view.GetType().Name + (Matches(t, view.GetType().Name) ? "" : " (" + go.name + ")");
    else if (go.GetComponent<Canvas>() != null) line = "Canvas (" + go.name + ")";
    else if (inView && go.GetComponents<Component>().Any(c => c is IPointerClickHandler || c is DebugInvisibleButton))
      line = "[" + go.name + "]" + (Clickable(go, out _) ? "" : " not clickable");
    else if (inView && go.GetComponent<Text>() is Text text && text.enabled)
      line = go.name + ": " + Short("\"" + text.text + "\"");
    if (line != null) output.WriteLine(new string(' ', 2 * depth) + line);
    foreach (Transform child in t.Cast<Transform>().ToArray())
      Visit(child, line != null ? depth + 1 : depth, inView || line != null, output);
  }

  static string Short(string text) {
    text = text.Replace("\n", "\\n");
    return text.Length <= 120 ? text : text.Substring(0, 117) + "...";
  }

  /// <summary>The object is the one named, or at the end of the path A/B/C (a copy's "(Clone)" may be left out).</summary>
  public static bool Matches(Transform t, string name) {
    string[] path = name.Split('/');
    for (int i = path.Length - 1; i >= 0; i--, t = t.parent)
      if (t == null || t.name != path[i] && t.name != path[i] + "(Clone)") return false;
    return true;
  }

  /// <summary>As the event system: a click on the object goes to the first object from it up its
  /// parents that handles clicks; it is taken if no canvas group blocks the pointer and the handler
  /// is active (a button, also interactable).</summary>
  public static bool Clickable(GameObject hit, out GameObject handler) {
    handler = null;
    for (Transform t = hit.transform; t != null && handler == null; t = t.parent)
      if (t.GetComponents<Component>().Any(c => c is IPointerClickHandler || c is DebugInvisibleButton)) handler = t.gameObject;
    if (handler == null || hit.GetComponentsInParent<CanvasGroup>().Any(g => g.enabled && !g.blocksRaycasts)) return false;
    return handler.GetComponents<Behaviour>().Any(c => c is Selectable s ? s.IsActive() && s.IsInteractable()
      : (c is IPointerClickHandler || c is DebugInvisibleButton) && c.isActiveAndEnabled);
  }
}
