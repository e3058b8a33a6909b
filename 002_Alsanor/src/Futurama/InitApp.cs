/*
 * Runs the application start-up sequence. It stamps the ticker start time, refreshes config,
 * starts background syncs and content downloads, and sets the language. Next it requests store
 * product info for every shop bundle, mediates the root view and its managed views, and starts
 * external services and interstitial prefetching. It then handles any deep link, refreshes the UI
 * and notifies the app view. Login and loading-funnel tracking are recorded last.
 */
using System.Collections.Generic;
using strange.extensions.command.impl;
using Alsanor.Strange;
using Alsanor.Strange.Mediators;
using Alsanor.Strange.Signals;

namespace Alsanor.Futurama
{
	public class InitApp : Command
	{
		[Inject] public ITimeTicker timeTicker { get; set; }
		[Inject] public IContextView view { get; set; }
		[Inject] public RefreshFromConfigSignal refreshFromConfig { get; set; }
		[Inject] public ILocalizationService localizationService { get; set; }
		[Inject] public MediateViewSignal mediateView { get; set; }
		[Inject] public InitManagedViewsSignal initManagedViews { get; set; }
		[Inject] public UpdateAppUISignal updateAppUI { get; set; }
		[Inject] public IPaymentService paymentService { get; set; }
		[Inject] public ISocialIdentityService socialIdentityService { get; set; }
		[Inject] public IPricing pricing { get; set; }
		[Inject] public TrackFunnelSignal trackFunnel { get; set; }
		[Inject] public TrackSignal track { get; set; }
		[Inject] public ISettings settings { get; set; }
		[Inject] public IUser user { get; set; }
		[Inject] public ICommandBucketService commandBucketService { get; set; }
		[Inject] public ITwitcherFeedDataService twitcherFeedDataService { get; set; }
		[Inject] public IHelpshiftService helpshiftService { get; set; }
		[Inject] public IVideoAdsService videoAdsService { get; set; }
		[Inject] public ScheduleDailyTwitchSignal scheduleDailyTwitch { get; set; }
		[Inject] public ICDNConfig cdnConfig { get; set; }
		[Inject] public ICDNContentService cdnContentService { get; set; }
		[Inject] public UpdateFakeFriendsProgressSignal updateFakeFriendsProgress { get; set; }
		[Inject] public ShouldShowInterstitialSignal shouldShowInterstitial { get; set; }
		[Inject] public IInterstitialsService interstitalService { get; set; }
		[Inject] public HandleDeepLinkSignal handleDeepLink { get; set; }
		[Inject] public ILoadingScreenService loadingScreen { get; set; }
		[Inject] public ICrosslinkingInterstitialsService crosslinkingInterstitialsService { get; set; }
		[Inject] public IShop shop { get; set; }
		public override void Execute()
		{
			Utils.Timer.Mark("InitApp");
			Log.Info("INIT APP ...");
			timeTicker.startTime = ThreadSafe.Time.EpochTime();
			refreshFromConfig.Dispatch();
			commandBucketService.Sync();
			twitcherFeedDataService.InitFeedDataAndSync();
			scheduleDailyTwitch.Dispatch();
			// Cleanup of downloaded assets runs before the content service is initialised; both
			// steps take their settings from the CDN config.
			cdnContentService.CleanupDownloadedAssets(cdnConfig.minBundleVersions);
			cdnContentService.Init(false, cdnConfig.startDelaySeconds, cdnConfig.directoriesToSync);

			// View
			localizationService.SetLanguage(user.language, true);
			// The bundle values are copied into a new list for the product request.
			paymentService.RequestProductInfo(new List<ShopBundle>(shop.shopBundles.Values));
			// The root view is mediated before its UI root views are passed to managed-view setup.
			mediateView.Dispatch(view);
			initManagedViews.Dispatch(view.GetUIRootViews());
			socialIdentityService.active = true;

			// Init external services
			helpshiftService.Init(user);
			videoAdsService.Init(settings.videoAdsDeviceBlacklist);

			// initialize interstital ads
			InitializeInterstitials();

			// initialize crosslinking interstitials
			InitializeCrosslinkingInterstitials();

			updateFakeFriendsProgress.Dispatch(true);
			handleDeepLink.Dispatch();

			updateAppUI.Dispatch();
			(view as IAppView)?.OnAppStarted();

			// Tracking
			track.Dispatch(TrackingCallId.AppLogins);
			// Reports technical success for the end-of-loading-screen funnel step, after the UI
			// refresh.
			trackFunnel.Dispatch(FinishCode.TECHNICAL_SUCCESS, TrackingFunnelId.end_loading_screen.ToString());

			Log.Info("INIT APP DONE.");
			Utils.Timer.MarkEnd();
		}

		private void InitializeInterstitials()
		{
			// The value is read right after Dispatch, so the handler must set it during dispatch.
			// Content is requested only for LoadInterstitials or ShowInterstitials.
			var result = new ReturnValue<ShouldShowInterstitial.Result>();
			shouldShowInterstitial.Dispatch(result);
			interstitalService.shouldRequestContent = result.value == ShouldShowInterstitial.Result.LoadInterstitials
			                                 || result.value == ShouldShowInterstitial.Result.ShowInterstitials;

		}

		private void InitializeCrosslinkingInterstitials()
		{
			// Crosslinking content is always requested, with no check.
			crosslinkingInterstitialsService.shouldRequestContent = true;
		}
	}
}
