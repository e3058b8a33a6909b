/*
 * Plays cross-promotion interstitials through the shared base service. It picks an ad unit by
 * device type, retries after 60 seconds and tags requests with the system language. The base-class
 * hooks for start, finish and click each send one tracking event built by Track. The explicit
 * interface members forward to the class's own Show, shouldRequestContent and contentAvailable.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Tracking;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class CrosslinkingInterstitialsService : BaseInterstitialsService, ICrosslinkingInterstitialsService 
	{
		/// <summary>
		/// Set in Awake from a TrackingService on the same GameObject. Track dereferences it, so
		/// the hooks need Awake to have run and that component to exist.
		/// </summary>
		TrackingService _trackingService;
        public CrosslinkingInterstitialsService()
		{
		
		}

        public IUser user { private get; set; }

		protected override string _adUnitId
		{
			get
			{
				if (DeviceInfo.type == DeviceInfo.DeviceType.Tablet)
				{
					return "YOUR_CROSSLINKING_TABLET_AD_UNIT_ID";
				}
				return "YOUR_CROSSLINKING_PHONE_AD_UNIT_ID";
			}
		}
            
		protected override float _retryDelay
		{
			get
			{
				return 60f;
			}
		}

		protected override string Keywords
		{
			get
			{
				// For an ISO code such as "en", the result is "language:en".
				string systemLanguage = Alsanor.Tracking.Parameters.Language.SystemLanguageISOCode ();
				return string.Format ("language:{0}", systemLanguage);
			}
		}

		protected override void Awake()
		{
			base.Awake ();
			_trackingService = GetComponent<TrackingService> ();
		}

		protected override void OnStartShowingInterstitial()
		{
			// The events are grouped under "Alsanor_network" with st1/st2 subtypes; the receiving
			// side may expect these exact strings.
			Track ("GetMoreLives", "EventShowAlsanorNetwork");
		}

		protected override void OnFinishedShowingInterstitial()
		{
			Track ("AlsanorNetworkInterstitial", "EventButtonBack");
		}

		protected override void OnInterstitialClicked()
		{
			Track ("AlsanorNetworkInterstitial", "EventApplicationClosed");
		}

		void Track(string subType1, string subType2)
		{	
			// Every event has the same name and carries the two arguments as st1 and st2, so the
			// click hook sends st1=AlsanorNetworkInterstitial and st2=EventApplicationClosed.
			_trackingService.TrackEvent("Alsanor_network", new Dictionary<string, object> () {
				{"st1",  subType1},
		        {"st2",  subType2}
		    });
		}

        #region ICrosslinkingInterstitialsService implementation
        void ICrosslinkingInterstitialsService.Show (System.Action onFinish, bool useDefaultLoadingscreenBevhaviour)
        {
            Show(onFinish, useDefaultLoadingscreenBevhaviour);
        }

        bool ICrosslinkingInterstitialsService.shouldRequestContent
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

        bool ICrosslinkingInterstitialsService.contentAvailable
        {
            get
            {
                return contentAvailable;
            }
        }
        #endregion ICrosslinkingInterstitialsService implementation
    }
}
