/*
 * Runs a singleton manager that connects the game to an Android Java notification wrapper for push
 * registration and local notifications. Awake initializes dependencies, creates the wrapper only
 * outside the editor, and registers the current player id for push. On start, pause, resume and
 * quit, every pending local notification is cancelled and retention notifications are scheduled
 * again. Notifications from registered schedulers are added only when the app pauses or quits.
 * Settings come from remote config with bundled defaults and are read again on each access. Every
 * wrapper call is skipped while the wrapper is null, which covers editor runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace BRIBEVEL.Modules
{
	public class Notifications : AutoCreateManager<Notifications>
	{
		[Serializable]
		public class GameNotification
		{
			public string Message;
			public string Title;
			public string AnalyticsId;

			public string PictureTitle;
			public string PictureText;
			public string PictureUrl;
			public string PictureName; // android local picture name - assets/Plugins/Android/res/drawable - without extension - auto append notification_ for android
			public string PictureExtension;

			public string BackgroundImage;
			public string BackgroundIcon;
			public string NotificationIcon;
			public string TitleColor;
			public string DescriptionColor;

			/// <summary>
			/// Excluded from serialization; it is set at runtime by schedulers or by the retention
			/// logic before scheduling.
			/// </summary>
			[NonSerialized]
			public DateTime FireUtcDate;
		}

		private static Modules.NotificationsModule.NotificationsData.NotificationsConfig Config
		{
			get { return RemoteConfig.Get("BRIBEVELNotifications", Modules.NotificationsModule.NotificationsData.Data.Config); }
		}

		private IList<Func<IEnumerable<GameNotification>>> _schedulers;
		private Func<GameNotification[]> _customRetentationMessages;

		public class UserData
		{
			public string userId;
			public IEnumerable<string> optOuts;

			public UserData(string userId, IEnumerable<string> optOuts)
			{
				this.userId = userId;
				this.optOuts = optOuts ?? new List<string>();
			}
		}

		public static UserData UserPushData
		{
			set
			{
				// Sends the opt-out list together with the id. Nothing is sent in the editor, when
				// push is disabled, or for an empty user id.
				if (Application.isEditor || !Config.PushEnable || string.IsNullOrEmpty(value.userId))
				{
					return;
				}

				if (Instance.notificationWrapper != null)
				{
					Instance.notificationWrapper.CallStatic("EnablePush", value.userId, value.optOuts.ToArray());
				}
			}
		}

		public static IEnumerable<string> PushOptOuts
		{
			set { UpdateOptOuts(value); }
		}

		public static void RegisterLocalScheduler(Func<IEnumerable<GameNotification>> scheduler)
		{
			// Delegate equality prevents the same scheduler from being registered twice.
			if (!Instance._schedulers.Contains(scheduler))
			{
				Instance._schedulers.Add(scheduler);
			}
		}

		public static void RegisterCustomRetentationMessages(Func<GameNotification[]> customRetentationMessages)
		{
			// Replaces any earlier provider; while one is set, its messages are used instead of
			// Config.RetentionNotifications.
			Instance._customRetentationMessages = customRetentationMessages;
		}

		public static void SendRemoteNotificationToUser(string receiverId, string senderName, string message, IDictionary<string, string> parameters)
		{
			if (Instance.notificationWrapper == null)
			{
				return;
			}

			var json = new Dictionary<string, object>();

			Instance.notificationWrapper.CallStatic("SendPush", receiverId, message, json.HashMapFromDictionary());
		}

		public static void AskForPermission()
		{

		}

		[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
		private static void InitializeOnLoadMethod()
		{
			Initialize();
		}

		private static void Initialize()
		{
			Create();
		}

		#region Android Internals

		private AndroidJavaClass notificationWrapper = null; 	// our interface for java <-> c# communication

		private void Awake()
		{
			base.Awake();

			PlayerProfile.PlayerIdChanged += UpdatePlayerId;

			if (!Config.Enable)
			{
				// When notifications are disabled, the object is destroyed before the schedulers
				// list or the wrapper is created.
				Destroy(gameObject);
				return;
			}

			// Bootstrap dependencies
			Analytics.Initialize();
			RemoteConfig.Initialize();

			// Init members
			_schedulers = new List<Func<IEnumerable<GameNotification>>>();

			// Check if we are running on a device
			if (!UnityEngine.Application.isEditor)
			{
				// Create our wrapper interface
				notificationWrapper = new AndroidJavaClass("com.bribevel.libs.notifications.unity.NotificationWrapper");
				// Get the current activity from the Unity player
				using (var unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				using (var activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					bool DEBUG_AVAILABLE = false;
					// Hands the activity, the project and app ids from NotificationsData, and a
					// debug flag fixed at false to the Java side.
					notificationWrapper.CallStatic("Init", activity, Modules.NotificationsModule.NotificationsData.Data.ProjectId, Modules.NotificationsModule.NotificationsData.Data.GoogleCloudManagerAppId, DEBUG_AVAILABLE);
				}
			}

			UpdatePlayerId();
		}

		private static void UpdatePlayerId()
		{
			var playerId = PlayerProfile.PlayerId;

			if (Application.isEditor || !Config.PushEnable || string.IsNullOrEmpty(playerId))
			{
				return;
			}

			if (Instance.notificationWrapper != null)
			{
				Instance.notificationWrapper.CallStatic("EnablePush", playerId);
			}
		}

		private static void UpdateOptOuts(IEnumerable<string> optOuts)
		{
			// Null or empty opt-out lists, as well as a missing player id, send nothing.
			if (Application.isEditor || !Config.PushEnable || optOuts == null || !optOuts.Any() || string.IsNullOrEmpty(PlayerProfile.PlayerId))
			{
				return;
			}

			if (Instance.notificationWrapper != null)
			{
				Instance.notificationWrapper.CallStatic("EnablePush", PlayerProfile.PlayerId, optOuts.ToArray());
			}
		}

		#endregion

		#region Local Notifications

		private void Start()
		{
			// At launch only retention notifications are scheduled, after clearing any that were
			// pending.
			HandleApplicationStateChange(false);
		}

		private void OnApplicationQuit()
		{
			HandleApplicationStateChange(true);
			base.OnApplicationQuit();
		}

		private void OnApplicationPause(bool paused)
		{
			HandleApplicationStateChange(paused);
		}

		private void HandleApplicationStateChange(bool scheduleNotifications)
		{
			// Cancelling first keeps repeated pause and resume cycles from stacking duplicates.
			// Retention notifications are then rescheduled relative to the current time on every
			// state change.
			CancelAllLocalNotifications();

			if (scheduleNotifications)
			{
				ScheduleNotifications();
			}

			ScheduleRetationNotifications();
		}

		private static void CancelAllLocalNotifications()
		{
			if (Application.isEditor)
			{
				return;
			}

			if (Instance.notificationWrapper != null)
			{
				Instance.notificationWrapper.CallStatic("Clear");
			}
		}

		private static void ScheduleLocalNotification(GameNotification notification)
		{
			if (!Config.LocalEnable || Application.isEditor)
			{
				return;
			}

			// The delay in seconds is truncated when cast to int: a fire time 90.7 s ahead gives
			// 90.
			var delay = (notification.FireUtcDate - AppDateTime.UtcNow).TotalSeconds;

			if (Instance.notificationWrapper == null)
			{
				return;
			}

			// Variants take precedence in this order: URL picture, local drawable picture, custom
			// layout, then plain text.
			if (!string.IsNullOrEmpty(notification.PictureUrl))
			{
				Instance.notificationWrapper.CallStatic("DisplayLaterWithUrlPicture", notification.AnalyticsId, notification.Title, notification.Message, (int)delay, notification.PictureUrl, notification.PictureTitle, notification.PictureText);
				return;
			}

			if (!string.IsNullOrEmpty(notification.PictureName))
			{
				var pictureName = "notification_" + notification.PictureName;
				Instance.notificationWrapper.CallStatic("DisplayLaterWithLocalPicture", notification.AnalyticsId, notification.Title, notification.Message, (int)delay, pictureName, notification.PictureTitle, notification.PictureText);
				return;
			}

			if (!string.IsNullOrEmpty(notification.BackgroundImage) || !string.IsNullOrEmpty(notification.TitleColor) || !string.IsNullOrEmpty(notification.DescriptionColor))
			{
				var support = new AndroidCustomNotification(notification);
				Instance.notificationWrapper.CallStatic("DisplayLaterWithCustomNotification", support.ToJson());
				return;
			}

			Instance.notificationWrapper.CallStatic("DisplayLater", notification.AnalyticsId, notification.Title, notification.Message, (int)delay);
		}

		private static void ScheduleNotifications()
		{
			foreach (var scheduler in Instance._schedulers)
			{
				foreach (var notification in scheduler())
				{
					// Only notifications dated strictly in the future are scheduled.
					if (DateTime.Compare(notification.FireUtcDate, AppDateTime.UtcNow) > 0)
					{
						ScheduleLocalNotification(notification);
					}
				}
			}
		}

		private void ScheduleRetationNotifications()
		{
			if (!Config.RetentionEnable)
			{
				return;
			}

			var retentionNotifications = _customRetentationMessages == null ? Config.RetentionNotifications : _customRetentationMessages();

			if (retentionNotifications == null || retentionNotifications.Length == 0)
			{
				return;
			}

			// Each retention day gets a random message, since Random.Range excludes the upper
			// bound. For days {1, 3}, the ids are "retention1" and "retention3", firing 1 and 3
			// days from now. The same message object can be picked more than once, but each call
			// reads it immediately after it is updated.
			foreach (var day in Config.RetentionDays)
			{
				var retentionNot = retentionNotifications[UnityEngine.Random.Range(0, retentionNotifications.Length)];
				retentionNot.AnalyticsId = "retention" + day;
				retentionNot.FireUtcDate = AppDateTime.UtcNow.AddDays(day);

				ScheduleLocalNotification(retentionNot);
			}
		}

		#endregion
	}
}
