// Stand-in for the VoxelBusters native plugins: a device's local notifications, recorded when scheduled and removed when cancelled; no remote notifications.
using System;
using System.Collections.Generic;

namespace VoxelBusters.NativePlugins
{
	public class CrossPlatformNotification
	{
		public string AlertBody { get; set; }

		public DateTime FireDate { get; set; }

		public eNotificationRepeatInterval RepeatInterval { get; set; }

		public AndroidSpecificProperties AndroidProperties { get; set; }

		public class AndroidSpecificProperties
		{
			public string ContentTitle { get; set; }

			public string TickerText { get; set; }

			public string LargeIcon { get; set; }

			public string Tag { get; set; }
		}
	}

	/// <summary>
	/// The device's notification centre: the local notifications scheduled and not cancelled can be read back.
	/// Nothing arrives from outside, so the received and launched events are never raised.
	/// </summary>
	public class NotificationService
	{
		public delegate void ReceivedNotificationResponse(CrossPlatformNotification notification);

		public delegate void RegisterForRemoteNotificationCompletion(string deviceToken, string error);

		public static event ReceivedNotificationResponse DidLaunchWithLocalNotificationEvent;
		public static event ReceivedNotificationResponse DidLaunchWithRemoteNotificationEvent;
		public static event ReceivedNotificationResponse DidReceiveLocalNotificationEvent;
		public static event ReceivedNotificationResponse DidReceiveRemoteNotificationEvent;
		public static event RegisterForRemoteNotificationCompletion DidFinishRegisterForRemoteNotificationEvent;

		readonly Dictionary<string, CrossPlatformNotification> _scheduled = new Dictionary<string, CrossPlatformNotification>();
		int _lastId;

		/// <summary>
		/// The scheduled local notifications by the id ScheduleLocalNotification gave them.
		/// </summary>
		public IReadOnlyDictionary<string, CrossPlatformNotification> ScheduledLocalNotifications
		{
			get { return _scheduled; }
		}

		/// <summary>
		/// Answers at once that there is no push service to register with.
		/// </summary>
		public void RegisterForRemoteNotifications()
		{
			if (DidFinishRegisterForRemoteNotificationEvent != null)
			{
				DidFinishRegisterForRemoteNotificationEvent(null, "Remote notifications are not available");
			}
		}

		/// <summary>
		/// Records it and gives its id.
		/// </summary>
		public string ScheduleLocalNotification(CrossPlatformNotification notification)
		{
			string id = (++_lastId).ToString();
			_scheduled[id] = notification;
			return id;
		}

		public void CancelAllLocalNotification()
		{
			_scheduled.Clear();
		}
	}

	public static class NPBinding
	{
		public static NotificationService NotificationService { get; } = new NotificationService();
	}

	public class PlatformID
	{
	}
}

namespace VoxelBusters.AssetStoreProductUtility
{
	public class AssetStoreProduct
	{
	}
}
