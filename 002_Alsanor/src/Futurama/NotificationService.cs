/*
 * Connects the native notification plugin to the game: it registers for remote notifications,
 * passes the device token and Helpshift-tagged notifications to a HelpshiftService on the same
 * GameObject, and manages local notifications around app pauses. While the app is in the
 * foreground no local notifications stay scheduled; going to background or quitting dispatches an
 * injected signal whose listeners can schedule through AddNotification, and returning cancels them
 * all. Notifications that arrived before this component started are taken over from
 * NotificationsEarlyCatcher's static queue in Start.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

using strange.extensions.injector.api;
using strange.extensions.signal.api;

using Alsanor.Utils;

using VoxelBusters.NativePlugins;
using NativeNotificationService = VoxelBusters.NativePlugins.NotificationService;

namespace Alsanor.Futurama
{
    public class NotificationService : MonoBehaviour, INotificationService
    {
        public const string NOTIFICATION_TAG = "futurama";
        public const string LARGE_ICON = "app_icon.png";

        /// <summary>
        /// Set by the strange injector; SetNotifications checks for null, so the component also
        /// runs without it.
        /// </summary>
        [Inject]
        public SetNotificationsSignal setNotifications { get; set; }

        private bool _paused;
        private HelpshiftService _helpshiftService;

        private void Awake()
        {
            // May be null; each use below checks for it.
            _helpshiftService = GetComponent<HelpshiftService>();

            // Clears local notifications left scheduled by an earlier session as soon as the
            // component wakes.
            DeleteNotifications();

            _paused = false;
        }

        private void Start()
        {
            NPBinding.NotificationService.RegisterForRemoteNotifications();

            // Runs in Start, after OnEnable has subscribed this component, so the catcher is
            // switched off only once events already reach this service.
            FlushEarlyCatcher();
        }

        // Flush NotificationsEarlyCatcher Queue

        private void FlushEarlyCatcher()
        {
            // Locks the same queue the catcher writes into; disabling the catcher runs its
            // OnDisable, which removes its handlers so later notifications reach only this
            // service.
            lock (NotificationsEarlyCatcher.notificationQueue)
            {
                foreach (var notification in NotificationsEarlyCatcher.notificationQueue)
                {
                    ReceivedNotification(notification);
                }
                if (NotificationsEarlyCatcher.instance != null)
                {
                    NotificationsEarlyCatcher.instance.enabled = false;
                }
            }
        }

        private void OnEnable()
        {
            NativeNotificationService.DidFinishRegisterForRemoteNotificationEvent += DidFinishRegisterForRemoteNotificationEvent;

            NativeNotificationService.DidLaunchWithLocalNotificationEvent += ReceivedNotification;
            NativeNotificationService.DidLaunchWithRemoteNotificationEvent += ReceivedNotification;
            NativeNotificationService.DidReceiveLocalNotificationEvent += ReceivedNotification;
            NativeNotificationService.DidReceiveRemoteNotificationEvent += ReceivedNotification;
        }

        private void OnDisable()
        {
            NativeNotificationService.DidFinishRegisterForRemoteNotificationEvent -= DidFinishRegisterForRemoteNotificationEvent;

            NativeNotificationService.DidLaunchWithLocalNotificationEvent -= ReceivedNotification;
            NativeNotificationService.DidLaunchWithRemoteNotificationEvent -= ReceivedNotification;
            NativeNotificationService.DidReceiveLocalNotificationEvent -= ReceivedNotification;
            NativeNotificationService.DidReceiveRemoteNotificationEvent -= ReceivedNotification;
        }

        public void DidFinishRegisterForRemoteNotificationEvent(string deviceToken, string error)
        {
            // The error argument is not used; a null or empty token is not forwarded.
            if (_helpshiftService != null && !string.IsNullOrEmpty(deviceToken))
            {
                _helpshiftService.DidFinishRegisterForRemoteNotificationEvent(deviceToken);
            }
        }

        private void ReceivedNotification(CrossPlatformNotification notification)
        {
            Log.InfoFormat("NOTIFICATION SERVICE: RECEIVED NOTIFICATION {0}",notification);

            // Only notifications whose Android ticker text is exactly helpshift are forwarded; all
            // others are only logged.
            if (notification != null && notification.AndroidProperties.TickerText == "helpshift" && _helpshiftService != null)
            {
                _helpshiftService.DidReceiveHelpshiftNotification(notification);
            }
        }

        void OnApplicationQuit()
        {
            // Skipped when already paused, because that pause has already dispatched the signal.
            if (!_paused)
            {
                SetNotifications();
            }
        }

        void OnApplicationPause(bool paused)
        {
            _paused = paused;

            // Example: going to background dispatches the signal so listeners can schedule, and
            // coming back cancels every local notification.
            if (_paused)
            {
                SetNotifications();
            }
            else
            {
                DeleteNotifications();
            }
        }

        public void AddNotification (string title, string body, DateTime time)
        {
            NPBinding.NotificationService.ScheduleLocalNotification(CreateNotification(time, title, body));
        }

        private void SetNotifications()
        {
            if (setNotifications != null)
            {
                setNotifications.Dispatch();
            }
        }

        private void DeleteNotifications()
        {
            NPBinding.NotificationService.CancelAllLocalNotification();
        }

        /// <summary>
        /// The title goes to the Android content title and the body to both the alert body and the
        /// ticker text; the notification fires once at time with no repeat.
        /// </summary>
        private CrossPlatformNotification CreateNotification(DateTime time, string title, string content)
        {
            var androidSpecific = new CrossPlatformNotification.AndroidSpecificProperties();
            androidSpecific.ContentTitle = title;
            androidSpecific.TickerText = content;
            androidSpecific.LargeIcon = LARGE_ICON;
            androidSpecific.Tag = NOTIFICATION_TAG;

            var notification = new CrossPlatformNotification();
            notification.AlertBody = content;
            notification.FireDate = time;
            notification.RepeatInterval = eNotificationRepeatInterval.NONE;
            notification.AndroidProperties = androidSpecific;

            return notification;
        }
    }
}
