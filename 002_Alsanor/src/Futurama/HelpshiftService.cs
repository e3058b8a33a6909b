/*
 * Wraps the Helpshift SDK. Init fetches the SDK singleton, sets its language and adds campaign
 * properties read from the TrackingService found in Awake. ShowFAQ and ShowFeedback refresh user
 * metadata before opening the SDK screens, and they do nothing when Init found no instance. The
 * unread count reaches notificationCount by two paths: Unity's Update polling the SDK every few
 * seconds, and the string callbacks didReceiveNotificationCount and
 * didReceiveInAppNotificationCount. Both paths go through UpdateNotificationCount, which
 * dispatches the signal only when the count changes.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Linq;

using Helpshift.Campaigns;
using VoxelBusters.NativePlugins;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
    public class HelpshiftService : MonoBehaviour, IHelpshiftService
    {
        // -------------------------------------------------------------------------
        // CONSTANTS
        // -------------------------------------------------------------------------
        public const string API_KEY = "YOUR_HELPSHIFT_API_KEY";
        public const string DOMAIN = "YOUR_HELPSHIFT_DOMAIN";
        public const string APP_ID_IOS = "YOUR_HELPSHIFT_APP_ID_IOS";
        public const string APP_ID_ANDROID = "YOUR_HELPSHIFT_APP_ID_ANDROID";
        private const string GCM_SENDER_ID = "YOUR_GCM_SENDER_ID";

        private const float NOTIFICATION_UPDATE_INTERVALL = 3.3f; // how often to ask for the notification count

        // -------------------------------------------------------------------------
        // INSTANCE FIELDS
        // -------------------------------------------------------------------------
        private Helpshift.HelpshiftSdk _support; //The Helpshift instance

        /// <summary>
        /// Seconds summed since the last poll; reset to 0 in Init and after each poll.
        /// </summary>
        private float _timeSinceLastNotificationCountUpdate;

        private TrackingService _trackingService;

        // -------------------------------------------------------------------------
        // EVENTS
        // -------------------------------------------------------------------------
        public HelpshiftNotificationCountUpdatedSignal helpshiftNotificationCountUpdatedSignal { private get; set; }

        // -------------------------------------------------------------------------
        // PROPERTIES
        // -------------------------------------------------------------------------
        public int notificationCount { get; private set; }

        /// <summary>
        /// Set true when a Helpshift push arrives; nothing in this class resets it.
        /// </summary>
        public bool receivedNotification { get; set; }

        // -------------------------------------------------------------------------
        // METHODS
        // -------------------------------------------------------------------------
        private void Awake()
        {
            // Init reads tracking values from this component, so Awake must run before Init.
            _trackingService = GetComponent<TrackingService>();
        }

        public void DidFinishRegisterForRemoteNotificationEvent(string deviceToken)
        {
            // Uses the SDK singleton directly instead of _support, so registering does not depend
            // on Init having run.
            var helpShift = Helpshift.HelpshiftSdk.getInstance();
            if (helpShift != null && !string.IsNullOrEmpty(deviceToken))
            {
                Log.InfoFormat("HELPSHIFT: REGISTERING FOR PUSH NOTIFICATIONS WITH DEVICE TOKEN {0}", deviceToken);
                helpShift.registerDeviceToken(deviceToken);
            }
            else
            {
                Log.Error("HELPSHIFT: FAILED TO REGISTER FOR PUSH NOTIFICATIONS");
            }
        }

        public void Init(IUser user)
        {
            // Init can be called again; it refetches the instance and restarts the polling timer.
            _support = Helpshift.HelpshiftSdk.getInstance();
            _timeSinceLastNotificationCountUpdate = 0;

            if (_support != null)
            {
                // Falls back to English when no user is given.
                _support.setSDKLanguage(user == null ? "en" : user.language);
            }
            else
            {
                Log.Error("HELPSHIFT SERVICE : INITIALIZATION FAILED");
            }

            // to receive campaign
            var campaignObject = HelpshiftCampaigns.getInstance();
            // Campaign properties are handled apart from _support, so they are still added when
            // the support instance was missing.
            if (campaignObject != null)
            {
                // last_login is the local time when Init runs, not a value from tracking.
                campaignObject.AddProperty("last_login", DateTime.Now);
                campaignObject.AddProperty("last_purchase", _trackingService.lastPurchaseDate);
                campaignObject.AddProperty("level_pit", _trackingService.levelAtSessionStart);
                campaignObject.AddProperty("buyer", _trackingService.playerIsPayer);
                // True when the tracking service holds a non-empty Facebook id.
                campaignObject.AddProperty("FB_logged_in", !string.IsNullOrEmpty(_trackingService.FBId));
            }
        }

        public void ShowFAQ()
        {
            if (_support != null)
            {
                // Metadata is rebuilt on every open, so the tags match the current payer state.
                UpdateMetaData();
                _support.showFAQs();
            }
        }

        public void ShowFeedback()
        {
            if (_support != null)
            {
                UpdateMetaData(true);
                // The options dictionary asks the SDK to hide the name and email fields.
                _support.showConversation(new Dictionary<string, object>() { { "hideNameAndEmail", "yes" } });
            }
        }

        public void SetLanguage(string langCode)
        {
            if (_support != null)
            {
                _support.setSDKLanguage(langCode);
            }
            else
            {
                Log.Error("HELPSHIFT SERVICE : NOT INITIALIZED");
            }
        }

        public void DidReceiveHelpshiftNotification(CrossPlatformNotification notification)
        {
            Log.Info("HELPSHIFT SERVICE: RECEIVED NOTIFICATION");
            // Marks that a support push came in, then repacks the payload into the keys the SDK's
            // push handler reads, taking the issue id and app name from the Android properties.
            receivedNotification = true;
            // handover to support
            _support.handlePushNotification(new Dictionary<string, object>()
            {
                {"origin", "helpshift"},
                {"issue_id", notification.AndroidProperties.Tag},
                {"alert", notification.AlertBody},
                {"app_name", notification.AndroidProperties.ContentTitle}
            });
        }

        private void UpdateMetaData(bool isFeedback = false)
        {
            // The Helpshift user identifier comes from the SBS authentication context and is set
            // again on each call.
            _support.setUserIdentifier(Alsanor.Services.SBS.Authentication.GetUserContext().user_id);
            var metaData = new Dictionary<string, object>();
            var tags = new List<string>();
            if(isFeedback)
            {
                tags.Add("feedback_filter_futurama");
            }
            // Example: a payer opening feedback gets the tags feedback_filter_futurama and paid,
            // plus Spend set to the spent amount followed by " USD"; a non-payer opening the FAQ
            // gets an empty hs-tags array.
            if (_trackingService != null && _trackingService.playerIsPayer)
            {
                tags.Add("paid");
                metaData.Add("Spend", string.Format("{0} USD", _trackingService.amountDollarsSpent));
            }
            metaData.Add("hs-tags", tags.ToArray());
            _support.updateMetaData(metaData);
        }

        public void Update()
        {
            // Unity calls this every frame; at 60 fps the summed time passes 3.3 s after about 200
            // frames, and then one poll runs.
            _timeSinceLastNotificationCountUpdate += Time.deltaTime;

            if (_timeSinceLastNotificationCountUpdate > NOTIFICATION_UPDATE_INTERVALL)
            {
                _timeSinceLastNotificationCountUpdate = 0.0f;

                if (_support != null)
                {
                    // The debug flag passed to getNotificationCount is kept off.
                    var debug = false;
                    var freshNotificationCount = _support.getNotificationCount(debug);
                    UpdateNotificationCount(freshNotificationCount);
                }
            }
        }

        private void UpdateNotificationCount(int newNotificationCount)
        {
            // Only a changed value is stored and broadcast, so repeated polls that return the same
            // count send no signal.
            if (newNotificationCount != notificationCount)
            {
                notificationCount = newNotificationCount;
                BroadcastNotificationCountUpdated();
            }
        }

        public void didReceiveNotificationCount(string count)
        {
            int countNumber = 0;
            // Strings that do not parse as an integer are ignored, and the count stays unchanged.
            if (Int32.TryParse(count, out countNumber))
            {
                UpdateNotificationCount(countNumber);
            }
        }

        public void didReceiveInAppNotificationCount(string count)
        {
            // In-app and regular counts feed the same notificationCount, so the latest report from
            // either path wins.
            didReceiveNotificationCount(count);
        }

        private void BroadcastNotificationCountUpdated()
        {
            // The signal is injected through the setter; when none is set, the new count is only
            // stored.
            if (helpshiftNotificationCountUpdatedSignal != null)
            {
                helpshiftNotificationCountUpdatedSignal.Dispatch(notificationCount);
            }
        }
    }
}
