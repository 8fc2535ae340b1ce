// Stand-in for the Unity engine (UnityEngine): Screen and SystemInfo of a desktop player without
// touch. The screen's size is settable (SetResolution); nothing is shown.
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine {
  public enum ScreenOrientation {
    Unknown = 0,
    Portrait = 1,
    PortraitUpsideDown = 2,
    LandscapeLeft = 3,
    LandscapeRight = 4,
    AutoRotation = 5,
    Landscape = 3,
  }

  public enum FullScreenMode {
    ExclusiveFullScreen = 0,
    FullScreenWindow = 1,
    MaximizedWindow = 2,
    Windowed = 3,
  }

  public sealed class SleepTimeout {
    public const int NeverSleep = -1;
    public const int SystemSetting = -2;
  }

  public struct Resolution {
    public int width { get; set; }
    public int height { get; set; }
    public int refreshRate { get; set; }
    public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
  }

  public static class Screen {
    /// <summary>
    /// Width and height start at 1920 x 1080 whatever the display is. In Unity they report the
    /// player window's actual size.
    /// </summary>
    static int s_Width = 1920;
    static int s_Height = 1080;

    public static int width => s_Width;
    public static int height => s_Height;
    public static float dpi { get; set; } = 96f;
    public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
    public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    /// <summary>
    /// fullScreen and fullScreenMode are stored apart here, so setting one leaves the other as it
    /// was. In Unity, setting either one changes the other.
    /// </summary>
    public static bool fullScreen { get; set; }
    public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.Windowed;
    public static bool autorotateToPortrait { get; set; } = true;
    public static bool autorotateToPortraitUpsideDown { get; set; } = true;
    public static bool autorotateToLandscapeLeft { get; set; } = true;
    public static bool autorotateToLandscapeRight { get; set; } = true;
    public static Rect safeArea => new Rect(0f, 0f, s_Width, s_Height);
    public static Resolution currentResolution => new Resolution { width = s_Width, height = s_Height, refreshRate = 60 };
    public static Resolution[] resolutions => new[] { currentResolution };

    /// <summary>
    /// With both overloads, the new size shows in width and height at once. Unity applies a
    /// resolution change only when the current frame ends.
    /// </summary>
    public static void SetResolution(int width, int height, bool fullscreen) {
      s_Width = width;
      s_Height = height;
      fullScreen = fullscreen;
    }

    public static void SetResolution(int width, int height, FullScreenMode fullscreenMode) {
      s_Width = width;
      s_Height = height;
      fullScreenMode = fullscreenMode;
    }
  }

  public enum DeviceType {
    Unknown = 0,
    Handheld = 1,
    Console = 2,
    Desktop = 3,
  }

  public enum OperatingSystemFamily {
    Other = 0,
    MacOSX = 1,
    Windows = 2,
    Linux = 3,
  }

  public enum BatteryStatus {
    Unknown = 0,
    Charging = 1,
    Discharging = 2,
    NotCharging = 3,
    Full = 4,
  }

  public static class SystemInfo {
    public const string unsupportedIdentifier = "n/a";

    static string s_DeviceUniqueIdentifier;

    // Stable for a machine: a hash of its name.
    public static string deviceUniqueIdentifier {
      get {
        if (s_DeviceUniqueIdentifier == null) {
          using (var sha = SHA1.Create()) {
            var hash = sha.ComputeHash(Encoding.UTF8.GetBytes("device:" + Environment.MachineName));
            var sb = new StringBuilder();
            foreach (var b in hash) sb.Append(b.ToString("x2"));
            s_DeviceUniqueIdentifier = sb.ToString();
          }
        }
        return s_DeviceUniqueIdentifier;
      }
    }

    public static string deviceName => Environment.MachineName;
    public static string deviceModel => "PC";
    public static DeviceType deviceType => DeviceType.Desktop;
    public static string operatingSystem => RuntimeInformation.OSDescription;
    public static OperatingSystemFamily operatingSystemFamily =>
      RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? OperatingSystemFamily.Windows :
      RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? OperatingSystemFamily.MacOSX :
      RuntimeInformation.IsOSPlatform(OSPlatform.Linux) ? OperatingSystemFamily.Linux : OperatingSystemFamily.Other;
    public static string processorType => RuntimeInformation.ProcessArchitecture.ToString();
    public static int processorCount => Environment.ProcessorCount;
    /// <summary>
    /// Fixed at 0 here. Unity reports the processor's frequency in MHz.
    /// </summary>
    public static int processorFrequency => 0;
    public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
    public static string graphicsDeviceName => "Null Device";
    public static string graphicsDeviceVendor => "";
    public static string graphicsDeviceVersion => "NULL 1.0 [1.0]";
    public static int graphicsDeviceID => 0;
    public static int graphicsDeviceVendorID => 0;
    public static int graphicsMemorySize => 0;
    public static int graphicsShaderLevel => 0;
    public static bool graphicsMultiThreaded => false;
    public static int maxTextureSize => 16384;
    public static bool supportsVibration => false;
    public static bool supportsAccelerometer => false;
    public static bool supportsGyroscope => false;
    public static bool supportsLocationService => false;
    public static bool supportsInstancing => false;
    public static bool supportsComputeShaders => false;
    public static float batteryLevel => -1f;
    public static BatteryStatus batteryStatus => BatteryStatus.Unknown;
  }
}
