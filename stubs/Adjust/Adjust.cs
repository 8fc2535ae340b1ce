// Stand-in for the Adjust SDK for Unity (com.adjust.sdk): the SDK start, its config, log levels
// and events. Plain: the config is kept and events are accepted; nothing leaves the device.
// AdjustEnvironment is the first commit's own file (002_BRIBEVEL/src/com/adjust/sdk), which this
// stand-in project cannot see, so AdjustConfig takes the environment as an Enum.
using System;
using System.Collections.Generic;

namespace com.adjust.sdk {
  // Only the level the project sets.
  public enum AdjustLogLevel {
    Suppress
  }

  public class AdjustConfig {
    internal readonly string appToken;
    internal readonly Enum environment;
    internal AdjustLogLevel? logLevel;

    public AdjustConfig(string appToken, Enum environment) {
      this.appToken = appToken;
      this.environment = environment;
    }

    public void setLogLevel(AdjustLogLevel logLevel) {
      this.logLevel = logLevel;
    }
  }

  public class AdjustEvent {
    internal readonly string eventToken;

    public AdjustEvent(string eventToken) {
      this.eventToken = eventToken;
    }
  }

  public static class Adjust {
    private static readonly object Lock = new object();
    private static AdjustConfig config;
    private static readonly List<string> trackedEvents = new List<string>();

    // The first config given is kept; a later start changes nothing.
    public static void start(AdjustConfig adjustConfig) {
      lock (Lock) {
        if (config == null) {
          config = adjustConfig;
        }
      }
    }

    // Events are accepted once started.
    public static void trackEvent(AdjustEvent adjustEvent) {
      lock (Lock) {
        if (config != null && adjustEvent != null) {
          trackedEvents.Add(adjustEvent.eventToken);
        }
      }
    }
  }
}
