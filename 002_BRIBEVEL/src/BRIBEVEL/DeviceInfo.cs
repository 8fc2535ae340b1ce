using UnityEngine;

namespace BRIBEVEL
{
    /// <summary>
    /// The device's system version and model, as sent with server requests.
    /// </summary>
    public static class DeviceInfo
    {
        public static string SystemVersion
        {
            get { return SystemInfo.operatingSystem; }
        }

        public static string Model
        {
            get { return SystemInfo.deviceModel; }
        }
    }
}
