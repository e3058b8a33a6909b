/*
 * Requests and shows MoPub interstitial ads for the one ad unit a subclass supplies, together with
 * its retry delay and optional hooks. Update runs a timer that sends a request once per delay
 * interval while shouldRequestContent is set. MoPub events move the request state: loaded becomes
 * ContentAvailable, a failed pending request becomes Error, and dismissal becomes Idle and runs
 * the caller's finish callback. Show works only with content ready and no ad already showing, and
 * switches the life cycle service to native mode while the ad is up.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	[RequireComponent ( typeof(LifeCycleService), typeof(LoadingScreenService) )]
	public abstract class BaseInterstitialsService : MonoBehaviour
	{
		/// <summary>
		/// None is the start state and Idle the state after dismissal; only Requesting and
		/// ContentAvailable block a new request, so None, Idle and Error all let the next timer
		/// tick request again.
		/// </summary>
		enum RequestState
		{
			None,
			Idle,
			Requesting,
			ContentAvailable,
			Error
		}
		bool _showing = false;
		RequestState _moPubRequestState = RequestState.None;

		LifeCycleService _lifeCyleService;
		LoadingScreenService _loadingScreenService;

		protected abstract string _adUnitId { get; }
		protected abstract float _retryDelay { get; }

		System.Action _onFinish;

		/// <summary>
		/// Starting at 10 rather than 0 lets the first Update request at once when _retryDelay is
		/// below 10; e.g. with a delay of 5, the first frame already exceeds it.
		/// </summary>
		float _currentRetryDelay = 10f;

		public bool shouldRequestContent { get; set; }
		public bool contentAvailable { get { return _moPubRequestState == RequestState.ContentAvailable; } }

		/// <summary>
		/// onFinish is invoked on every path: at once when no ad is ready or one is already
		/// showing, otherwise after dismissal; with the default behaviour the ad starts only when
		/// the loading screen's StartLoading calls back, and on dismissal FinishLoading runs before
		/// onFinish.
		/// </summary>
		public void Show(System.Action onFinish, bool useDefaultLoadingscreenBevhaviour = true)
		{
			if(_moPubRequestState != RequestState.ContentAvailable)
			{
				Log.Warning("INTERSTITIAL SERVICE: SHOW CALLED WHILE NO CONTENT IS AVAILABLE");
				onFinish();
				return;
			}
			if(_showing)
			{
				Log.Warning("INTERSTITIAL SERVICE: SHOW CALLED WHILE ALREADY SHOWING");
				onFinish();
				return;
			}
			_showing = true;
			System.Action onShow = ()=>
			{
				Log.Info("INTERSTITIAL SERVICE: STARTING MOPUB");
				_lifeCyleService.mode = LifeCycleService.Mode.Native;
				MoPub.showInterstitialAd(_adUnitId);
				OnStartShowingInterstitial();
			};
			if(useDefaultLoadingscreenBevhaviour)
			{
				_onFinish = ()=> _loadingScreenService.FinishLoading(onFinish);
				_loadingScreenService.StartLoading(onShow);
			}
			else 
			{
				_onFinish = onFinish;
				onShow();
			}
		}

		#region MoPub
		protected virtual string Keywords { get { return string.Empty; } }

		protected virtual void Awake()
		{
			_loadingScreenService = GetComponent<LoadingScreenService>();
			_lifeCyleService = GetComponent<LifeCycleService>();
			MoPub.loadPluginsForAdUnits(new string[]{ _adUnitId });
		}

		protected virtual void OnEnable()
		{
			MoPubManager.onInterstitialLoadedEvent += OnMoPubInterstitialLoaded;
			MoPubManager.onInterstitialFailedEvent += OnMoPubInterstitialFailedLoading;
			MoPubManager.onInterstitialDismissedEvent += OnMoPubInterstitialDismissed;
			MoPubManager.onInterstitialClickedEvent += OnMoPubInterstitialClicked;
		}

		protected virtual void OnDisable()
		{
			MoPubManager.onInterstitialLoadedEvent -= OnMoPubInterstitialLoaded;
			MoPubManager.onInterstitialFailedEvent -= OnMoPubInterstitialFailedLoading;
			MoPubManager.onInterstitialDismissedEvent -= OnMoPubInterstitialDismissed;
			MoPubManager.onInterstitialClickedEvent -= OnMoPubInterstitialClicked;
		}

		protected virtual void Update()
		{
			_currentRetryDelay+= Time.deltaTime;
			if(shouldRequestContent && _currentRetryDelay > _retryDelay)
			{
				RequestMoPubContent();
			}
			// The timer resets each time it passes the delay, even when shouldRequestContent is
			// false, so a request is sent at most once per delay interval.
			if(_currentRetryDelay > _retryDelay)
			{
				_currentRetryDelay = 0;
			}
		}

		void RequestMoPubContent()
		{
			if(IsAlreadyRequestingOrContentAvailable(_moPubRequestState))
				return;
			
			Log.Info("INTERSTITIAL SERVICE: REQUESTING MOPUB CONTENT");
			_moPubRequestState = RequestState.Requesting;
			MoPub.requestInterstitialAd(_adUnitId, Keywords);
		}

		bool IsAlreadyRequestingOrContentAvailable(RequestState requestState)
		{
			return (requestState == RequestState.Requesting || requestState == RequestState.ContentAvailable);
		}

		void OnMoPubInterstitialLoaded(string adUnitId)
		{
			if(_adUnitId != adUnitId)
				return;
			
			Log.InfoFormat("INTERSTITIAL SERVICE: CONTENT LOADED ({0})", adUnitId);
			_moPubRequestState = RequestState.ContentAvailable;
		}

		/// <summary>
		/// The failure event carries an error message, not an ad unit id, so it is not filtered by
		/// unit; it only turns a pending request into Error.
		/// </summary>
		void OnMoPubInterstitialFailedLoading(string errorMsg)
		{
			Log.InfoFormat("INTERSTITIAL SERVICE: FAILED TO LOAD CONTENT ({0})", errorMsg);
			if(_moPubRequestState == RequestState.Requesting)
				_moPubRequestState = RequestState.Error;
		}

		void OnMoPubInterstitialClicked(string adUnitId)
		{
			if(_adUnitId != adUnitId)
				return;

			Log.InfoFormat("INTERSTITIAL SERVICE: INTERSTITIAL CLICKED ({0})", adUnitId);

			OnInterstitialClicked();
		}

		void OnMoPubInterstitialDismissed(string adUnitId)
		{
			if(_adUnitId != adUnitId)
				return;
			
			Log.InfoFormat("INTERSTITIAL SERVICE: INTERSTITIAL DISMISSED ({0})", adUnitId);
			_moPubRequestState = RequestState.Idle; /// the new Request will only be sent, if the cooldown time has been reached

			OnInterstitialDismissed();
			OnFinishedShowingInterstitial();
		}

		/// <summary>
		/// The stored callback is cleared after one call so a later dismissal cannot run it twice,
		/// and _showing is reset last so Show can run again.
		/// </summary>
		void OnInterstitialDismissed()
		{
			_lifeCyleService.mode = LifeCycleService.Mode.Unity;
			if(_onFinish != null)
			{
				_onFinish();
				_onFinish = null;
			}
			_showing = false;
		}

		protected virtual void OnStartShowingInterstitial(){}
		protected virtual void OnFinishedShowingInterstitial(){}
		protected virtual void OnInterstitialClicked(){}

		#endregion
	}
}
