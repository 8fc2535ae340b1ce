// Stand-in for the Unity engine (UnityEngine): Input of a player whose screen a host touches: the
// touches a host gives for the coming frame (SetTouches), and the mouse that the first touch moves
// and presses, as the player simulates it; no keys.
using System;

namespace UnityEngine {
  public enum TouchPhase {
    Began = 0,
    Moved = 1,
    Stationary = 2,
    Ended = 3,
    Canceled = 4,
  }

  public enum TouchType {
    Direct = 0,
    Indirect = 1,
    Stylus = 2,
  }

  public struct Touch {
    public int fingerId { get; set; }
    public Vector2 position { get; set; }
    public Vector2 rawPosition { get; set; }
    public Vector2 deltaPosition { get; set; }
    public float deltaTime { get; set; }
    public int tapCount { get; set; }
    public TouchPhase phase { get; set; }
    public float pressure { get; set; }
    public float maximumPossiblePressure { get; set; }
    public TouchType type { get; set; }
    public float radius { get; set; }
  }

  public enum KeyCode {
    None = 0,
    Backspace = 8,
    Tab = 9,
    Clear = 12,
    Return = 13,
    Pause = 19,
    Escape = 27,
    Space = 32,
    Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
    Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
    A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
    N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
    Delete = 127,
    UpArrow = 273,
    DownArrow = 274,
    RightArrow = 275,
    LeftArrow = 276,
    F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
    RightShift = 303,
    LeftShift = 304,
    RightControl = 305,
    LeftControl = 306,
    RightAlt = 307,
    LeftAlt = 308,
    Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329,
  }

  public enum DeviceOrientation {
    Unknown = 0,
    Portrait = 1,
    PortraitUpsideDown = 2,
    LandscapeLeft = 3,
    LandscapeRight = 4,
    FaceUp = 5,
    FaceDown = 6,
  }

  public static class Input {
    private static Touch[] _touches = new Touch[0];
    private static Vector3 _mousePosition;

    /// <summary>For a host: the fingers on the screen in the coming frame, kept until it gives others.</summary>
    public static void SetTouches(params Touch[] touches) {
      _touches = touches ?? new Touch[0];
      if (_touches.Length > 0) _mousePosition = _touches[0].position;
    }

    public static Touch[] touches => (Touch[])_touches.Clone();
    public static int touchCount => _touches.Length;

    public static Touch GetTouch(int index) {
      if (index < 0 || index >= _touches.Length) throw new ArgumentException("Index out of bounds.");
      return _touches[index];
    }

    /// <summary>
    /// Always false here, even while a host gives touches; in Unity it is true on devices that have
    /// a touch screen.
    /// </summary>
    public static bool touchSupported => false;
    public static bool multiTouchEnabled { get; set; } = true;
    public static bool mousePresent => true;
    public static bool simulateMouseWithTouches { get; set; } = true;
    public static Vector3 mousePosition => _mousePosition;
    /// <summary>
    /// Fixed at zero here, as acceleration below is; Unity reports the real scroll wheel and
    /// accelerometer.
    /// </summary>
    public static Vector2 mouseScrollDelta => Vector2.zero;
    public static bool anyKey => false;
    public static bool anyKeyDown => false;
    public static string inputString => "";
    public static Vector3 acceleration => Vector3.zero;
    public static DeviceOrientation deviceOrientation => DeviceOrientation.Unknown;
    public static bool backButtonLeavesApp { get; set; }

    public static bool GetKey(KeyCode key) => false;
    public static bool GetKey(string name) => false;
    public static bool GetKeyDown(KeyCode key) => false;
    public static bool GetKeyDown(string name) => false;
    public static bool GetKeyUp(KeyCode key) => false;
    public static bool GetKeyUp(string name) => false;

    // The left button is the first finger: down while it touches, pressed in its first frame,
    // released in its last.
    public static bool GetMouseButton(int button) => FirstFinger(button, TouchPhase.Began, TouchPhase.Moved, TouchPhase.Stationary);
    public static bool GetMouseButtonDown(int button) => FirstFinger(button, TouchPhase.Began);
    public static bool GetMouseButtonUp(int button) => FirstFinger(button, TouchPhase.Ended, TouchPhase.Canceled);

    private static bool FirstFinger(int button, params TouchPhase[] phases) =>
      simulateMouseWithTouches && button == 0 && _touches.Length > 0 && Array.IndexOf(phases, _touches[0].phase) >= 0;

    public static bool GetButton(string buttonName) => false;
    public static bool GetButtonDown(string buttonName) => false;
    public static bool GetButtonUp(string buttonName) => false;
    /// <summary>
    /// Always 0 here; in Unity, the axes set up in the Input Manager give values from keys, mouse
    /// or joysticks.
    /// </summary>
    public static float GetAxis(string axisName) => 0f;
    public static float GetAxisRaw(string axisName) => 0f;
    public static void ResetInputAxes() { }
  }
}
