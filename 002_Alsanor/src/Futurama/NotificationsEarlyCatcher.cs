/*
 * Subscribes to the native plugin's launch and receive events for both local and remote
 * notifications and stores each one in a static queue under a lock. Only the first instance is
 * kept in the static instance field. NotificationService later reads the queue and disables that
 * instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using VoxelBusters.NativePlugins;
using NativeNotificationService = VoxelBusters.NativePlugins.NotificationService;


namespace Alsanor.Futurama
{
	// This class makes a queue for early incomning notifications and flushes them, when the notification service is ready
    public class NotificationsEarlyCatcher : MonoBehaviour
    {	
    	public static NotificationsEarlyCatcher instance;

		/// <summary>
		/// Static, so NotificationService can reach the queue without a reference to this
		/// component.
		/// </summary>
		public static Queue<CrossPlatformNotification> notificationQueue = new Queue<CrossPlatformNotification>();
		
		void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                Log.Warning("NOTIFICATIONS EARLY CATCHER: DUPLICATED INSTANCE -> DESTROY");
                // Destroy(this) removes only this component, not its GameObject; Unity calls
                // OnDisable on destruction, which removes the handlers OnEnable added.
                Destroy(this);
            }
        }
		
        void OnEnable()
        {
			NativeNotificationService.DidLaunchWithLocalNotificationEvent += ReceivedNotification;
			NativeNotificationService.DidLaunchWithRemoteNotificationEvent += ReceivedNotification;
        	NativeNotificationService.DidReceiveLocalNotificationEvent += ReceivedNotification;
			NativeNotificationService.DidReceiveRemoteNotificationEvent += ReceivedNotification;
        }

		void OnDisable()
        {			
			NativeNotificationService.DidLaunchWithLocalNotificationEvent -= ReceivedNotification;
			NativeNotificationService.DidLaunchWithRemoteNotificationEvent -= ReceivedNotification;
        	NativeNotificationService.DidReceiveLocalNotificationEvent -= ReceivedNotification;
			NativeNotificationService.DidReceiveRemoteNotificationEvent -= ReceivedNotification;
        }
		
        private void ReceivedNotification(CrossPlatformNotification _notification)
        {
			lock (notificationQueue) {
				notificationQueue.Enqueue(_notification);
			}			
        }
		
    }
}
