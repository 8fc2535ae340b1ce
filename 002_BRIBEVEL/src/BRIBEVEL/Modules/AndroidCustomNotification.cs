/*
 * Turns a GameNotification into a flat record whose public fields UnityEngine.JsonUtility writes
 * out as JSON. Image and icon names get a prefix, and the fire time becomes a delay counted from
 * now.
 */
using static BRIBEVEL.Modules.Notifications;

namespace BRIBEVEL.Modules
{
    [System.Serializable]
    public class AndroidCustomNotification
    {
        public string backgroundImage;
        public string backgroundIcon;
        public string notificationIcon;
        public string title;
        public string titleColor;
        public string description;
        public string descriptionColor;
        public string tag;
        public int delayInSeconds;

        public AndroidCustomNotification(GameNotification notification)
        {
            // Each of the three image fields gets the same "notification_" prefix in front of the
            // notification's own name.
            backgroundImage = "notification_" + notification.BackgroundImage;
            backgroundIcon = "notification_" + notification.BackgroundIcon;
            notificationIcon = "notification_" + notification.NotificationIcon;
            title = notification.Title;
            description = notification.Message;
            titleColor = notification.TitleColor;
            descriptionColor = notification.DescriptionColor;
            tag = notification.AnalyticsId;
            // Seconds from now until the fire time, truncated toward zero: a fire time 90.7 s
            // ahead gives 90, and one already past gives a negative number.
            delayInSeconds = (int)(notification.FireUtcDate - BRIBEVEL.AppDateTime.UtcNow).TotalSeconds;
        }

        public string ToJson()
        {
            return UnityEngine.JsonUtility.ToJson(this);
        }
    }
}
