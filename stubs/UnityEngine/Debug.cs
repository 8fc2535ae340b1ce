// Stand-in for the Unity engine (UnityEngine): Debug prints to the console (logs to standard
// output, warnings and errors to standard error) and raises Application.logMessageReceived(Threaded).
using System;
using System.Threading;

namespace UnityEngine {
  public enum LogType {
    Error = 0,
    Assert = 1,
    Warning = 2,
    Log = 3,
    Exception = 4,
  }

  public static class Debug {
    // The thread that runs the player loop (or, before its first frame, the first to log).
    internal static Thread s_MainThread = Thread.CurrentThread;
    [ThreadStatic] static int s_Depth;

    /// <summary>
    /// This property can be set here; in Unity, isDebugBuild is read-only and reflects how the
    /// player was built.
    /// </summary>
    public static bool isDebugBuild { get; set; }
    public static bool developerConsoleVisible { get; set; }

    static void Write(LogType type, string message, string stackTrace) {
      var text = type == LogType.Log ? message : type + ": " + message;
      if (type == LogType.Log) Console.Out.WriteLine(text);
      else Console.Error.WriteLine(text);
      if (s_Depth > 2) return;
      s_Depth++;
      try {
        Application.RaiseLog(message, stackTrace, type, Thread.CurrentThread == s_MainThread);
      } finally {
        s_Depth--;
      }
    }

    static string Text(object message) => message == null ? "Null" : message.ToString();
    /// <summary>
    /// Plain logs get an empty stack trace here, while Unity by default gives them a script stack
    /// trace too.
    /// </summary>
    static string Trace(LogType type) => type == LogType.Log ? "" : Environment.StackTrace;

    public static void Log(object message) => Write(LogType.Log, Text(message), "");
    /// <summary>
    /// The context object is dropped here; in Unity it links the message to that object in the
    /// Console.
    /// </summary>
    public static void Log(object message, Object context) => Log(message);
    public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
    public static void LogFormat(Object context, string format, params object[] args) => Log(string.Format(format, args));

    public static void LogWarning(object message) => Write(LogType.Warning, Text(message), Trace(LogType.Warning));
    public static void LogWarning(object message, Object context) => LogWarning(message);
    public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
    public static void LogWarningFormat(Object context, string format, params object[] args) => LogWarning(string.Format(format, args));

    public static void LogError(object message) => Write(LogType.Error, Text(message), Trace(LogType.Error));
    public static void LogError(object message, Object context) => LogError(message);
    public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
    public static void LogErrorFormat(Object context, string format, params object[] args) => LogError(string.Format(format, args));

    public static void LogException(Exception exception) {
      if (exception == null) return;
      Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
    }
    public static void LogException(Exception exception, Object context) => LogException(exception);

    public static void LogAssertion(object message) => Write(LogType.Assert, Text(message), Trace(LogType.Assert));
    public static void LogAssertion(object message, Object context) => LogAssertion(message);
    public static void LogAssertionFormat(string format, params object[] args) => LogAssertion(string.Format(format, args));

    public static void Assert(bool condition) { if (!condition) LogAssertion("Assertion failed"); }
    public static void Assert(bool condition, object message) { if (!condition) LogAssertion(message); }
    public static void Assert(bool condition, string message) { if (!condition) LogAssertion(message); }
    public static void Assert(bool condition, Object context) { if (!condition) LogAssertion("Assertion failed"); }
    public static void Assert(bool condition, object message, Object context) { if (!condition) LogAssertion(message); }
    public static void AssertFormat(bool condition, string format, params object[] args) { if (!condition) LogAssertion(string.Format(format, args)); }

    // Nothing is drawn here.
    public static void DrawLine(Vector3 start, Vector3 end) { }
    public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
    public static void DrawRay(Vector3 start, Vector3 dir) { }
    public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
    /// <summary>
    /// Does nothing here; in Unity, Break pauses the Editor.
    /// </summary>
    public static void Break() { }
    public static void ClearDeveloperConsole() { }
  }
}
