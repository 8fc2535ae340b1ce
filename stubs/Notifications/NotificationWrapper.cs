// Stand-in for the Android notifications plugin's Java class
// com.bribevel.libs.notifications.unity.NotificationWrapper, which the project's Notifications
// module reaches through AndroidJavaClass.CallStatic: the device's notification centre. There is
// no device here, so each call that clears or schedules local notifications is only logged with
// its arguments.
using UnityEngine;

namespace com.bribevel.libs.notifications.unity {
  public static class NotificationWrapper {
    public static void Clear() {
      Debug.Log("NotificationWrapper: Clear");
    }

    public static void DisplayLater(string id, string title, string message, int seconds) {
      Debug.Log("NotificationWrapper: DisplayLater " + id + " in " + seconds + " s: " + title + " / " + message);
    }

    public static void DisplayLaterWithUrlPicture(string id, string title, string message, int seconds, string url, string pictureTitle, string pictureText) {
      Debug.Log("NotificationWrapper: DisplayLaterWithUrlPicture " + id + " in " + seconds + " s: " + title + " / " + message + " / " + url + " / " + pictureTitle + " / " + pictureText);
    }

    public static void DisplayLaterWithLocalPicture(string id, string title, string message, int seconds, string picture, string pictureTitle, string pictureText) {
      Debug.Log("NotificationWrapper: DisplayLaterWithLocalPicture " + id + " in " + seconds + " s: " + title + " / " + message + " / " + picture + " / " + pictureTitle + " / " + pictureText);
    }

    public static void DisplayLaterWithCustomNotification(string json) {
      Debug.Log("NotificationWrapper: DisplayLaterWithCustomNotification " + json);
    }
  }
}
