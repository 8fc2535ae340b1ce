// Stand-in for Fabric Crashlytics for Unity (Fabric.Crashlytics): custom keys and log lines are
// accepted and kept in memory; no crash report is ever sent.
using System.Collections.Generic;

namespace Fabric.Crashlytics {
  public static class Crashlytics {
    private static readonly object Lock = new object();
    private static readonly Dictionary<string, string> Keys = new Dictionary<string, string>();
    private static readonly List<string> Logs = new List<string>();

    public static void SetKeyValue(string key, string value) {
      lock (Lock) {
        Keys[key] = value;
      }
    }

    public static void Log(string message) {
      lock (Lock) {
        Logs.Add(message);
      }
    }
  }
}
