// Stand-in for the Unity engine: its analytics (UnityEngine.Analytics: events accepted, nothing
// sent), assertions (UnityEngine.Assertions: they really assert, throwing AssertionException)
// and iOS parts (UnityEngine.iOS: never reached off iOS).
using System;
using System.Collections.Generic;

namespace UnityEngine.Analytics {
  public enum AnalyticsResult {
    Ok = 0,
  }

  public static class AnalyticsEvent {
    /// <summary>
    /// This is always Ok, whatever the name or data, where Unity can give an error result for bad
    /// event data.
    /// </summary>
    public static AnalyticsResult Custom(string eventName, IDictionary<string, object> eventData = null) => AnalyticsResult.Ok;
  }
}

namespace UnityEngine.Assertions {
  public class AssertionException : Exception {
    public AssertionException(string message, string userMessage) : base(userMessage == null ? message : message + "\n" + userMessage) {
    }
  }

  public static class Assert {
    public static void IsTrue(bool condition, string message = null) {
      if (!condition) throw new AssertionException("Value was False", message);
    }

    public static void IsFalse(bool condition, string message = null) {
      if (condition) throw new AssertionException("Value was True", message);
    }

    public static void IsNotNull(object value, string message = null) {
      if (value == null || (value is Object unityObject && unityObject == null))
        throw new AssertionException("Value was Null", message);
    }

    public static void AreEqual<T>(T expected, T actual, string message = null) {
      if (!EqualityComparer<T>.Default.Equals(expected, actual))
        throw new AssertionException("Values are not equal.\nExpected: " + expected + " == " + actual, message);
    }
  }
}

namespace UnityEngine.Assertions.Must {
  public static class MustExtensions {
    public static void MustBeTrue(this bool value, string message = null) => Assert.IsTrue(value, message);
    public static void MustBeEqual<T>(this T actual, T expected, string message = null) => Assert.AreEqual(expected, actual, message);
  }
}

namespace UnityEngine.iOS {
  public enum DeviceGeneration {
    Unknown = 0,
  }

  public static class Device {
    public static DeviceGeneration generation => DeviceGeneration.Unknown;
  }
}
