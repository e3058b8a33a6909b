/*
 * Puts the service components that live on the scene's Services GameObject into the injector. Init
 * finds that object by tag and stores it in _services; each Bind method then asks GetService for
 * one component and binds its interface to that existing instance with ToValue. Some methods then
 * assign the service's fields directly from other bindings, two call injector.Inject on it
 * instead, and the rest only bind. The call order in Execute matters: Init must come before every
 * GetService, and BindSbsCoreService must come before BindVideoAdsService, which reads
 * ISbsCoreService back out of the binder.
 */
using strange.extensions.command.impl;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class BindServices : Command
	{
		/// <summary>
		/// The single GameObject tagged Services; it stays null unless Init finds exactly one, and
		/// in that case every GetService returns null and each Bind method skips its binding.
		/// </summary>
		private GameObject _services;

		public BindServices()
		{
		}

		public override void Execute()
		{
			Utils.Timer.Mark("BindServices");
			Log.Info("INIT : BINDING SERVICES ...");
			Init();
			// Fetches ITimeTicker, bound by BindAppModels, and the frame and slow update signals,
			// bound by BindCrossContextSignalsFromApp, with GetInstance, so those commands have to
			// have executed first.
			BindUpdateService();
			BindLifeCycleService();
			BindDeviceOrientationService();
			BindTrackingService();
			BindSbsCoreService();
			BindConfigService();
			BindUserService();
			BindCommandBucketService();
			BindLocalizationService();
			BindFacebookService();
			BindNotificationService();
			BindNativeShareService();
			BindImageCachingService();
			BindPaymentService();
			BindAudioService();
			BindAssetService();
			BindCDNContentService();
			BindLoadingScreenService();
			BindAndroidServices();
			BindSocialIdentityService();
			BindToolTipService();
			BindHelpshiftService();
			BindVideoAdsService();
			BindTimeService();
			BindTwitcherFeedDataService();
			BindAchievementsService();
			BindInterstitialsService();
			BindCrosslinkingInterstitialsService();
			Log.Info("INIT : SERVICES BOUND");
			Utils.Timer.MarkEnd();
		}

		private void Init()
		{
			// FindGameObjectsWithTag returns the active objects carrying the tag; zero matches, or
			// two or more such as a duplicated Services object, fail the length check and leave
			// _services null.
			GameObject[] objects = GameObject.FindGameObjectsWithTag("Services");
			if (Log.AssertFatal(objects.Length == 1, "Could not find game object Services"))
			{
				_services = objects[0];
			}
		}

		private void BindUpdateService()
		{
			// GetService returns the concrete component type, and assigning it to the interface
			// requires each service class to be a MonoBehaviour that implements its interface.
			ITickService s = GetService<TickService>();
			if (Log.AssertFatal(s != null, "Could not bind TickService"))
			{
				// ToValue binds this existing scene instance rather than letting the binder create
				// one, so every injection of ITickService yields the component on the Services
				// object.
				injectionBinder.Bind<ITickService>().ToValue(s);
				// GetInstance on the singleton binding returns the shared ITimeTicker, the same
				// object other injected classes receive, so the tick service and its consumers
				// work on one ticker.
				s.timeTicker = injectionBinder.GetInstance<ITimeTicker>();
				s.frameUpdateSignal = injectionBinder.GetInstance<FrameUpdateSignal>();
				s.slowUpdateSignal = injectionBinder.GetInstance<SlowUpdateSignal>();
			}
		}

		private void BindLifeCycleService()
		{
			ILifeCycleService s = GetService<LifeCycleService>();
			if (Log.AssertFatal(s != null, "Could not bind LifeCycleService"))
			{
				injectionBinder.Bind<ILifeCycleService>().ToValue(s);
				s.awakeFromBackgroundSignal = injectionBinder.GetInstance<AwakeFromBackgroundSignal>();
				s.goToBackgroundSignal = injectionBinder.GetInstance<GoToBackgroundSignal>();
			}
		}

		private void BindDeviceOrientationService()
		{
			IScreenOrientationService s = GetService<ScreenOrientationService>();
			if (Log.AssertFatal(s != null, "Could not bind ScreenOrientationService"))
			{
				// CrossContext makes this value reachable from other contexts; bindings without
				// it, such as ITickService, resolve only in this one.
				injectionBinder.Bind<IScreenOrientationService>().ToValue(s).CrossContext();
			}
		}

		private void BindTrackingService()
		{
			ITrackingService ts = GetService<TrackingService>();
			// Tracking and several later services use Log.Assert instead of AssertFatal as their
			// guard; with either, the binding and the wiring run only when the call returns true.
			if (Log.Assert(ts != null, "Could not bind TrackingService"))
			{
				injectionBinder.Bind<ITrackingService>().ToValue(ts);
				ts.gatherAppTrackingData = injectionBinder.GetInstance<GatherAppTrackingDataSignal>();
			}
		}

		private void BindTwitcherFeedDataService()
		{
			ITwitcherFeedDataService s = GetService<TwitcherFeedDataService>();
			if (Log.AssertFatal(s != null, "Could not bind TwitcherFeedDataService"))
			{
				injectionBinder.Bind<ITwitcherFeedDataService>().ToValue(s);
				s.feed = injectionBinder.GetInstance<ITwitcherUserFeed>();
			}
		}

		private void BindFacebookService()
		{
			IFacebookService fs = GetService<FacebookService>();
			if (Log.Assert(fs != null, "Could not bind FacebookService"))
			{
				injectionBinder.Bind<IFacebookService>().ToValue(fs);
				fs.handleFacebookLoginSignal = injectionBinder.GetInstance<HandleFacebookLoginSignal>();
			}
		}

		private void BindImageCachingService()
		{
			IImageCachingService ics = GetService<ImageCachingService>();
			if (Log.Assert(ics != null, "Could not bind imageCachingService"))
			{
				injectionBinder.Bind<IImageCachingService>().ToValue(ics);
			}
		}

		private void BindSbsCoreService()
		{
			ISbsCoreService ss = GetService<SbsCoreService>();
			if (Log.AssertFatal(ss != null, "Could not bind SbsCoreService"))
			{
				injectionBinder.Bind<ISbsCoreService>().ToValue(ss);
				ss.syncUser = injectionBinder.GetInstance<SyncUserSignal>();
			}
		}

		private void BindConfigService()
		{
			IConfigService cs = GetService<ConfigService>();
			if (Log.AssertFatal(cs != null, "Could not bind ConfigService"))
			{
				injectionBinder.Bind<IConfigService>().ToValue(cs);
			}
		}

		private void BindUserService()
		{
			IUserDataService us = GetService<UserDataService>();
			if (Log.AssertFatal(us != null, "Could not bind UserDataService"))
			{
				injectionBinder.Bind<IUserDataService>().ToValue(us);
			}
		}

		private void BindCommandBucketService()
		{
			ICommandBucketService cbs = GetService<CommandBucketService>();
			if (Log.AssertFatal(cbs != null, "Could not bind CommandBucketService"))
			{
				injectionBinder.Bind<ICommandBucketService>().ToValue(cbs);
			}
		}

		private void BindLocalizationService()
		{
			ILocalizationService ls = GetService<LocalizationService>();
			if (Log.AssertFatal(ls != null, "Could not bind LocalizationService"))
			{
				injectionBinder.Bind<ILocalizationService>().ToValue(ls).CrossContext();
			}
		}

		private void BindNotificationService()
		{
			INotificationService ns = GetService<NotificationService>();
			if (Log.AssertFatal(ns != null, "Could not bind NotificationService"))
			{
				injectionBinder.Bind<INotificationService>().ToValue(ns);
				// Rather than having its fields assigned by hand, this instance gets its injected
				// members filled by Inject from the current bindings, so whatever it needs must
				// already be bound at this point in Execute.
				injectionBinder.injector.Inject(ns);
			}
		}

		private void BindNativeShareService()
		{
			INativeShareService ns = GetService<NativeShareService>();
			if (Log.AssertFatal(ns != null, "Could not bind NativeShareService"))
			{
				injectionBinder.Bind<INativeShareService>().ToValue(ns);
				injectionBinder.injector.Inject(ns);
			}
		}

		private void BindPaymentService()
		{
			IPaymentService ps = GetService<PaymentService>();
			if (Log.Assert(ps != null, "Could not bind Payment Service"))
			{
				injectionBinder.Bind<IPaymentService>().ToValue(ps);
				ps.paymentServiceStatusChangedSignal = injectionBinder.GetInstance<PaymentServiceStatusChangedSignal>();
				ps.purchaseFinishedSignal = injectionBinder.GetInstance<PurchaseFinishedSignal>();
			}
		}

		private void BindAudioService()
		{
			IAudioService a = GetService<AudioService>();
			if (Log.Assert(a != null, "Could not bind AudioService"))
			{
				injectionBinder.Bind<IAudioService>().ToValue(a).CrossContext();
			}
		}

		private void BindAssetService()
		{
			IAssetService s = GetService<AssetService>();
			if (Log.Assert(s != null, "Could not bind AssetService"))
			{
				injectionBinder.Bind<IAssetService>().ToValue(s).CrossContext();
				s.cdnConfig = injectionBinder.GetInstance<ICDNConfig>();
			}
		}

		private void BindCDNContentService()
		{
			ICDNContentService s = GetService<CDNContentService>();
			if (Log.Assert(s != null, "Could not bind CDNContentService"))
			{
				injectionBinder.Bind<ICDNContentService>().ToValue(s).CrossContext();
			}
		}

		private void BindLoadingScreenService()
		{
			ILoadingScreenService l = GetService<LoadingScreenService>();
			if (Log.Assert(l != null, "Could not bind LoadingSpinnerService"))
			{
				injectionBinder.Bind<ILoadingScreenService>().ToValue(l).CrossContext();
				l.onLoadingScreenActivated = injectionBinder.GetInstance<LoadingScreenActivatedSignal>();
				l.uiTransitionState = injectionBinder.GetInstance<IUITransitionState>();
			}
		}

		private void BindAndroidServices()
		{
			IAndroidServices a = GetService<AndroidServices>();
			if (Log.Assert(a != null, "Could not bind AndroidServices"))
			{
				injectionBinder.Bind<IAndroidServices>().ToValue(a).CrossContext();
				a.onBackButtonPressed = injectionBinder.GetInstance<OnBackButtonPressedSignal>();
			}
		}

		private void BindSocialIdentityService()
		{
			ISocialIdentityService s = GetService<SocialIdentityService>();
			if (Log.Assert(s != null, "Could not bind SocialIdentityService"))
			{
				injectionBinder.Bind<ISocialIdentityService>().ToValue(s).CrossContext();
				s.resolveIdentityConflict = injectionBinder.GetInstance<ResolveIdentityConflictSignal>();
                s.socialIDLoginStatusChanged = injectionBinder.GetInstance<SocialIDLoginStatusChangedSignal>();
			}
		}

		private void BindToolTipService()
		{
			IToolTipService s = GetService<ToolTipService>();
			if (Log.Assert(s != null, "Could not bind ToolTipService"))
			{
				injectionBinder.Bind<IToolTipService>().ToValue(s).CrossContext();
			}
		}

		private void BindHelpshiftService()
		{
			IHelpshiftService s = GetService<HelpshiftService>();
			if (Log.Assert(s != null, "Could not bind HelpshiftService"))
			{
				injectionBinder.Bind<IHelpshiftService>().ToValue(s).CrossContext();
				s.helpshiftNotificationCountUpdatedSignal = injectionBinder.GetInstance<HelpshiftNotificationCountUpdatedSignal>();
			}
		}

		private void BindVideoAdsService()
		{
			IVideoAdsService s = GetService<VideoAdsService>();
			if (Log.Assert(s != null, "Could not bind VideoAdsService"))
			{
				injectionBinder.Bind<IVideoAdsService>().ToValue(s).CrossContext();
				s.videoAdsStatusUpdatedSignal = injectionBinder.GetInstance<VideoAdsStatusUpdatedSignal>();
				// Reads the value BindSbsCoreService bound earlier in Execute; calling
				// BindVideoAdsService above that method would ask the binder for a type not yet
				// bound.
				s.sbsCoreService = injectionBinder.GetInstance<ISbsCoreService>();
			}
		}

		private void BindTimeService()
		{
			ITimeService ts = GetService<TimeService>();
			if (Log.Assert(ts != null, "Could not bind TimeService"))
			{
				injectionBinder.Bind<ITimeService>().ToValue(ts).CrossContext();
			}
		}

		private void BindAchievementsService()
		{
			IAchievementsService s = GetService<AchievementsService>();
			if (Log.Assert(s != null, "Could not bind AchievementsService"))
			{
				injectionBinder.Bind<IAchievementsService>().ToValue(s).CrossContext();
			}
		}

		private void BindInterstitialsService()
		{
			IInterstitialsService ts = GetService<InterstitialsService>();
			if (Log.Assert(ts != null, "Could not bind InterstitialsService"))
			{
				injectionBinder.Bind<IInterstitialsService>().ToValue(ts).CrossContext();
			}
		}

		private void BindCrosslinkingInterstitialsService()
		{
			ICrosslinkingInterstitialsService cis = GetService<CrosslinkingInterstitialsService>();
			if (Log.Assert(cis != null, "Could not bind CrosslinkingInterstitialsService"))
			{
				injectionBinder.Bind<ICrosslinkingInterstitialsService>().ToValue(cis).CrossContext();
				// IUser is a model singleton from BindAppModels; resolving it here creates it if
				// nothing has requested it yet, so its construction can happen during service
				// binding.
				cis.user = injectionBinder.GetInstance<IUser>();
			}
		}

		/// <summary>
		/// Returns the component of type T on _services, or null when _services is unset or carries
		/// no such component; both cases go through Log.Assert, and each caller decides by its own
		/// null check whether to bind.
		/// </summary>
		private T GetService<T>() where T : MonoBehaviour
		{
			if (Log.Assert(_services != null, "No services game object set"))
			{
				var component = _services.GetComponent<T>();
				// The result of this assert is not used: a missing component is still returned as
				// null, leaving the caller's check to skip the binding.
				Log.Assert(component != null, "Service component is null");
				return component;
			}
			return null;
		}
	}
}
