namespace BRIBEVEL.Modules.NotificationsModule
{
    using System;
    using UnityEngine;

    public class NotificationsIosWrapper
    {
    }

    /// <summary>
    /// ScriptableObject Wrapper for notifications settings
    /// </summary>
    public class NotificationsData : ModuleData
    {
        /// <summary>
        /// The get/set editor configuration object
        /// </summary>
        public NotificationsConfig Config;

        // Push settings

        [HeaderAttribute("Push notification")]
        /// <summary>
        /// Build Id for Azure Notification Hub info (project Id)
        /// </summary>
        public string ProjectId;

        /// <summary>
        /// Google cloud message server key
        /// </summary>
        public string GoogleCloudManagerAppId;

        /// <summary>
        /// Push authentication username
        /// </summary>
        public string PushAuthUser;

        /// <summary>
        /// Push authentication password
        /// </summary>
        public string PushAuthPass;

        /// <summary>
        /// Configuration class to allow modifying settings from the in-game menu
        /// </summary>
        [System.Serializable]
        public class NotificationsConfig
        {
            /// <summary>
            /// True if Notifications should be used
            /// </summary>
            public bool Enable = true;

            /// <summary>
            /// True if Push Notifications are enabled
            /// </summary>
            public bool PushEnable = true;

            /// <summary>
            /// True if Local Notifications are enabled    
            /// </summary>
            public bool LocalEnable = true;

            /// <summary>
            /// enable/disable retention notifications
            /// </summary>
            public bool RetentionEnable = true;

            /// <summary>
            /// Day when the retention notifications are sent
            /// </summary>
            public int[] RetentionDays = new int[] { 1, 2, 3, 4, 5, 6, 7, 8 };

            /// <summary>
            /// Calculated notifications
            /// </summary>
            public Notifications.GameNotification[] RetentionNotifications;
        }

        /// <summary>
        /// Exposes the in-game editable settings to the ModuleData base as this module's config
        /// object.
        /// </summary>
        protected override object configObject { get { return Config; } }

        private static NotificationsData _mData;
        /// <summary>
        /// Loaded from the module asset on first access and kept for the session, so later changes
        /// to the asset are not picked up until the next run.
        /// </summary>
        public static NotificationsData Data
        {
            get
            {
                if (_mData == null)
                {
                    _mData = Load<NotificationsData>();
                }
                return _mData;
            }
        }
    }
}
