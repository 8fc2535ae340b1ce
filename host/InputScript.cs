// The user's part of the player: a script of input commands, one a line, each run in the frame it
// is reached (README.md):
//   wait <frames>                                 let that many frames run
//   waitfor <name | A/B/C>[#<n>] [max frames]     let frames run until an object of that name is active (clickable, if it takes clicks), at most max frames (3600)
//   repeat until <name | A/B/C>[#<n>] [max frames]  the commands up to the line "end", played over and over until such an object is there (as for waitfor)
//   tap <name | A/B/C | label>                    click the active object of that name as the event system does, or the IMGUI control of that label
//   tap <name | A/B/C>#<n>                        the same, the n-th active object of that name (from 1, in order of creation)
//   type <name | A/B/C> <text>                    put the text in the active input field of that name, as the user's typing does
//   touch <x> <y> [frames]                        a finger held on the screen for that many frames (1), then lifted
//   swipe <x1> <y1> <x2> <y2> [frames]            a finger moved across the screen over that many frames (10), then lifted
//   type <label> <text>                           type the text into the IMGUI text field laid out after that label
//   screen                                        print what the screen shows (ScreenPrinter)
//   link <url>                                    hand a link to the game as the platform's deep-link receiver does (LaunchReplayFromUrl on the app's object)
//   background <seconds>                          the app left and come back to: focus lost and pause, that many seconds on the clock and in frames, then pause off and focus back
// Blank lines and lines starting with # are skipped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public class InputScript {
  public const float FrameTime = 1f / 60f;

  readonly TextReader _commands;
  readonly TextWriter _output;

  public InputScript(TextReader commands, TextWriter output) {
    _commands = commands;
    _output = output;
  }

  /// <summary>Runs the commands in order until the last one, or until the game quits.</summary>
  public void Run() {
    string line;
    while (!PlayerLoop.QuitRequested && (line = _commands.ReadLine()) != null) {
      line = line.Trim();
      if (line.Length == 0 || line.StartsWith("#")) continue;
      string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
      try {
        switch (words[0]) {
          case "wait": Frames(Number(words, 1)); break;
          case "waitfor": WaitFor(words[1], words.Length > 2 ? (int)Number(words, 2) : 3600); break;
          case "repeat" when words[1] == "until": RepeatUntil(words[2], words.Length > 3 ? (int)Number(words, 3) : 3600); break;
          case "tap": Tap(line.Substring(3).Trim()); break;
          case "touch": Finger(new Vector2(Number(words, 1), Number(words, 2)), new Vector2(Number(words, 1), Number(words, 2)), words.Length > 3 ? (int)Number(words, 3) : 1); break;
          case "swipe": Finger(new Vector2(Number(words, 1), Number(words, 2)), new Vector2(Number(words, 3), Number(words, 4)), words.Length > 5 ? (int)Number(words, 5) : 10); break;
          case "type": Type(line.Substring(4).Trim()); break;
          case "screen": ScreenPrinter.Print(_output); break;
          case "link": Link(line.Substring(4).Trim()); break;
          case "background": Background(Number(words, 1)); break;
          default: _output.WriteLine("[Input] unknown command: " + line); break;
        }
      } catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
        _output.WriteLine("[Input] not understood: " + line);
      }
    }
  }

  static float Number(string[] words, int index) => float.Parse(words[index], CultureInfo.InvariantCulture);

  static void Frames(float count) {
    for (int i = 0; i < count && !PlayerLoop.QuitRequested; i++) PlayerLoop.Tick(FrameTime);
  }

  // Frames run until an active object of that name (A/B/C and #n as for tap) is there and, if it or a
  // parent takes clicks, clickable: the step after it need not guess how long the game's threads
  // (the backend, the strings' download) or its play take.
  void WaitFor(string name, int maxFrames) {
    if (!PlayerLoop.RunUntil(() => Shown(name), FrameTime, maxFrames) && !PlayerLoop.QuitRequested)
      _output.WriteLine("[Input] waitfor " + name + ": not there after " + maxFrames + " frames");
  }

  // The commands up to "end", played over and over until the named object is shown (checked before
  // each command), at most maxFrames: a match played until its end screen, however the bot plays.
  void RepeatUntil(string name, int maxFrames) {
    var block = new List<string>();
    for (string line; (line = _commands.ReadLine()) != null && line.Trim() != "end"; ) block.Add(line);
    int start = Time.frameCount, round = -1;
    while (!PlayerLoop.QuitRequested && Time.frameCount - start < maxFrames && Time.frameCount != round) {
      round = Time.frameCount;
      foreach (string command in block) {
        if (Shown(name) || PlayerLoop.QuitRequested || Time.frameCount - start >= maxFrames) break;
        new InputScript(new StringReader(command), _output).Run();
      }
      if (Shown(name)) return;
    }
    if (!PlayerLoop.QuitRequested) _output.WriteLine("[Input] repeat until " + name + ": not there after " + (Time.frameCount - start) + " frames");
  }

  // An active object of that name (A/B/C, #n: the n-th of them) that, if it or a parent takes clicks, is clickable.
  static bool Shown(string name) =>
    Named(name, out _).Any(hit => ScreenPrinter.Clickable(hit, out GameObject handler) || handler == null);

  // The active objects of that name (A/B/C), in order of creation; name#n: the n-th of them alone.
  // The name without its #n is handed back.
  static GameObject[] Named(string name, out string path) {
    int nth = 0, mark = name.LastIndexOf('#');
    string found = path = mark > 0 && int.TryParse(name.Substring(mark + 1), out nth) ? name.Substring(0, mark) : name;
    GameObject[] named = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => ScreenPrinter.Matches(t, found)).Select(t => t.gameObject).ToArray();
    return nth > 0 ? named.Skip(nth - 1).Take(1).ToArray() : named;
  }

  // The first finger: down at from, moved on to reach to in its last frame down, then lifted there.
  static void Finger(Vector2 from, Vector2 to, int frames) {
    frames = Math.Max(1, frames);
    Vector2 last = from;
    for (int i = 0; i <= frames && !PlayerLoop.QuitRequested; i++) {
      Vector2 position = i == frames ? to : Vector2.Lerp(from, to, frames == 1 ? 1f : i / (float)(frames - 1));
      TouchPhase phase = i == 0 ? TouchPhase.Began : i == frames ? TouchPhase.Ended : position != last ? TouchPhase.Moved : TouchPhase.Stationary;
      Input.SetTouches(new Touch {
        fingerId = 0, position = position, rawPosition = position, deltaPosition = i == 0 ? Vector2.zero : position - last,
        deltaTime = i == 0 ? 0f : FrameTime, tapCount = 1, phase = phase, pressure = 1f, maximumPossiblePressure = 1f,
      });
      PlayerLoop.Tick(FrameTime);
      last = position;
    }
    Input.SetTouches();
  }

  // As the event system: the pointer hits the named object, and the click goes to the first object
  // from it up its parents that handles clicks. The latest such object (the one shown last) is taken.
  void Tap(string name) {
    GameObject[] named = Named(name, out name).Reverse().ToArray();
    foreach (GameObject hit in named) {
      if (!ScreenPrinter.Clickable(hit, out GameObject handler)) continue;
      // As the event system, an exception of a click handler is logged and the input goes on.
      foreach (Component c in handler.GetComponents<Component>()) {
        try {
          if (c is IPointerClickHandler click) click.OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
          else if (c is DebugInvisibleButton invisible) invisible.OnClick();
        } catch (Exception e) {
          Debug.LogException(e);
        }
      }
      return;
    }
    if (named.Length > 0) _output.WriteLine("[Input] tap " + name + ": not clickable");
    else if (!GUI.Click(name)) _output.WriteLine("[Input] tap " + name + ": nothing active answers to that name");
  }

  // As the platform when the player leaves the app and comes back: the scripts lose focus and are
  // paused; the seconds away pass on the wall clock, which the game reads, and in frames run at
  // their pace, as the match server beside goes on; then the scripts are resumed and get focus back.
  static void Background(float seconds) {
    PlayerLoop.SendApplicationFocus(false);
    PlayerLoop.SendApplicationPause(true);
    var clock = System.Diagnostics.Stopwatch.StartNew();
    for (int frame = 1; frame <= Math.Round(seconds / FrameTime) && !PlayerLoop.QuitRequested; frame++) {
      PlayerLoop.Tick(FrameTime);
      double ahead = frame * FrameTime - clock.Elapsed.TotalSeconds;
      if (ahead > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(ahead));
    }
    PlayerLoop.SendApplicationPause(false);
    PlayerLoop.SendApplicationFocus(true);
  }

  // As the platform's deep-link receiver: the link opened goes to the app's object by message.
  void Link(string url) {
    var app = UnityEngine.Object.FindObjectOfType<App.AppDelegate>();
    if (app != null) app.gameObject.SendMessage("LaunchReplayFromUrl", url);
    else _output.WriteLine("[Input] link " + url + ": no app to open it");
  }

  // An input field named by the first word (A/B/C as for tap) takes the rest as its text. Else, on
  // an IMGUI screen, the label is the shortest start of the words that names a text field's label.
  void Type(string labelAndText) {
    int space = labelAndText.IndexOf(' ');
    string name = space < 0 ? labelAndText : labelAndText.Substring(0, space);
    var field = UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.InputField>().LastOrDefault(f => ScreenPrinter.Matches(f.transform, name));
    if (field != null) {
      field.text = space < 0 ? "" : labelAndText.Substring(space + 1).Trim();
      return;
    }
    for (int i = labelAndText.IndexOf(' '); ; i = labelAndText.IndexOf(' ', i + 1)) {
      if (i < 0) {
        if (!GUI.Type(labelAndText, "")) _output.WriteLine("[Input] type " + labelAndText + ": no text field after that label");
        return;
      }
      if (GUI.Type(labelAndText.Substring(0, i), labelAndText.Substring(i + 1))) return;
    }
  }
}

// The player's GUI pass: the scripts' OnGUI, once a frame after its LateUpdates.
public class GuiPass : MonoBehaviour {
  IEnumerator Start() {
    while (true) {
      yield return new WaitForEndOfFrame();
      GUI.RunPass();
    }
  }
}
