/*
 * Shows level interstitials through the shared base service and reports each one to the tracking
 * service as a start ad event and an end ad event with provider MoPub. TrackStart and TrackEnd
 * keep two timestamps, which Track turns into the ad's duration and the gap since the previous ad.
 * lastImpression records when the most recent ad finished. The explicit interface members forward
 * to the class's own Show and content flags.
 */
using System;
using UnityEngine;

using Alsanor.Tracking;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	[RequireComponent(typeof(TrackingService))]
	public class InterstitialsService : BaseInterstitialsService, IInterstitialsService 
	{
        const string TRACKING_PROVIDER_MOPUB = "MoPub";

		TrackingService _trackingService;
		/// <summary>
		/// Seconds between the previous end and the latest start. It is zero when no end has been
		/// recorded yet, and Track then leaves timeSinceLastImpression unset.
		/// </summary>
		int _timeSinceLastImpressionSeconds;

		/// <summary>
		/// MinValue marks a stamp as not recorded. TrackStart clears _adFinished before sending,
		/// and TrackEnd clears _adStarted after sending, so both are set only while the end event
		/// is built.
		/// </summary>
		DateTime _adStarted = DateTime.MinValue;
		DateTime _adFinished = DateTime.MinValue;

		public DateTime lastImpression { get; private set; }

		protected override string _adUnitId
		{
			get
			{
				if(DeviceInfo.type == DeviceInfo.DeviceType.Tablet)
				{
					return "YOUR_INTERSTITIAL_TABLET_AD_UNIT_ID";
				} 
				return "YOUR_INTERSTITIAL_PHONE_AD_UNIT_ID";
			}
		}
            
		protected override float _retryDelay
		{
			get{
				return 114f;
			}
		}

		protected override void Awake ()
		{
			base.Awake ();
			_trackingService = GetComponent<TrackingService> ();

			//on start we want to show an ad. so set the last one to yesterday
			lastImpression = Alsanor.ThreadSafe.Time.UtcNow().Subtract(new TimeSpan(1,0,0,0));
		}

		protected override void OnStartShowingInterstitial()
		{
			TrackStart(TRACKING_PROVIDER_MOPUB);
		}

		protected override void OnFinishedShowingInterstitial()
		{
			lastImpression = Alsanor.ThreadSafe.Time.UtcNow();
			TrackEnd(TRACKING_PROVIDER_MOPUB);
		}

		void TrackStart(string provider)
		{
			_adStarted = Alsanor.ThreadSafe.Time.UtcNow();
			
			if (_adFinished != DateTime.MinValue) {
				// Example: if the previous ad ended at second 100 and this one starts at second
				// 250, the gap is 150.
				_timeSinceLastImpressionSeconds = (int)(_adStarted - _adFinished).TotalSeconds;
			} else {
				_timeSinceLastImpressionSeconds = 0;
			}
			
			_adFinished = DateTime.MinValue;
			
			var data = new TrackingCall.AdData();
			data.userEvent = TrackingCall.AdData.UserEventId.Start;
			data.provider = provider;
			Track(data);
		}
		
		void TrackEnd(string provider)
		{
			_adFinished = Alsanor.ThreadSafe.Time.UtcNow();
			
			var data = new TrackingCall.AdData();
			data.userEvent = TrackingCall.AdData.UserEventId.End;
			data.provider = provider;
			Track(data);
			
			_adStarted = DateTime.MinValue;
		}

		void Track(Alsanor.Futurama.TrackingCall.AdData data)
		{
			data.origin = "Level";
			data.adType = TrackingCall.AdData.AdTypeId.Interstitial;
			
			if (_adStarted != DateTime.MinValue && _adFinished != DateTime.MinValue) {
				// Only the end event reaches this point with both stamps set; a start at second 10
				// and an end at second 40 reports 30.
				data.currentAdDurationSeconds = (int)(_adFinished - _adStarted).TotalSeconds;
			}
			
			if (_timeSinceLastImpressionSeconds > 0) {
				data.timeSinceLastImpression = _timeSinceLastImpressionSeconds;
			}
			
			_trackingService.TrackAd(data);
		}

        #region IInterstitialsService implementation
        void IInterstitialsService.Show (System.Action onFinish, bool useDefaultLoadingscreenBehaviour)
        {
            Show(onFinish, useDefaultLoadingscreenBehaviour);
        }

        bool IInterstitialsService.shouldRequestContent
        {
            get
            {
                return shouldRequestContent;
            }
            set
            {
                shouldRequestContent = value;
            }
        }

        bool IInterstitialsService.contentAvailable
        {
            get
            {
                return contentAvailable;
            }
        }
        #endregion IInterstitialsService implementation
    }
}
