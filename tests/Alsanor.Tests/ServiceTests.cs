using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Alsanor.Foundation.Json;
using Alsanor.Futurama;
using Alsanor.Services;
using Alsanor.Solvovio;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using FyberPlugin;
using VoxelBusters.NativePlugins;
using NotificationService = Alsanor.Futurama.NotificationService;
using Xunit;

namespace Alsanor.Tests
{
	/// <summary>
	/// The headless app context with the game's services on a Services object, each bound as
	/// BindServices binds it, and the SBS client signed in to the server stand-in.
	/// </summary>
	public abstract class ServiceTest : SceneServices
	{
		protected readonly IInjectionBinder app;

		protected ServiceTest()
		{
			SbsServer.LocalSbsServer.DataDirectory = Path.Combine(_dir, "server");
			HeadlessStart.Prepare();
			var view = new HeadlessAppView();
			view.Awake();
			app = ((CrossContext)view.context).injectionBinder;
			Utils.StoragePaths.SecureStoragePath = _dir;
			ThreadSafe.Unity3D.Init();
			Promises.MainThreadDispatcher.Init();
			SBS.Init(ServiceConstant.sbsGameId, true, "1.12.0");
			var core = Bind<ISbsCoreService, SbsCoreService>();
			var end = DateTime.UtcNow.AddSeconds(10);
			while (core.state != AuthState.Authenticated)
			{
				Assert.True(DateTime.UtcNow < end, "timed out");
				RunFrame();
				Thread.Sleep(1);
			}
		}

		public override void Dispose()
		{
			base.Dispose();
			FB.LogOut();
		}

		protected static void RunFrame()
		{
			UnityEngine.PlayerLoop.RunFrame(1f / 60f);
		}

		protected T Get<T>()
		{
			return app.GetInstance<T>();
		}

		protected T Bind<TInterface, T>() where T : UnityEngine.MonoBehaviour, TInterface
		{
			var service = _services.AddComponent<T>();
			app.Bind<TInterface>().ToValue(service);
			return service;
		}
	}

	/// <summary>
	/// A rewarded video through the game's VideoAdsService over the Fyber stand-in; the
	/// reward goes to HandleVideoAdsReward as AddLivesMediator.OnWatchVideo sends it.
	/// </summary>
	public class VideoAdsTests : ServiceTest
	{
		private GetAdSpinStatus.Status AdSpinStatus()
		{
			var status = new ReturnValue<GetAdSpinStatus.Status>();
			Get<GetAdSpinStatusSignal>().Dispatch(status);
			return status.value;
		}

		[Fact]
		public void AWatchedAdsRewardReachesTheUserAndWithoutAnAdNothingIsRewarded()
		{
			var ads = Bind<IVideoAdsService, VideoAdsService>();
			ads.videoAdsStatusUpdatedSignal = Get<VideoAdsStatusUpdatedSignal>();
			ads.sbsCoreService = Get<ISbsCoreService>();
			ads.Init(Get<ISettings>().videoAdsDeviceBlacklist);
			var user = Get<IUser>();
			int maxLives = Get<ILives>().maxLives;
			user.lives = maxLives - 2;
			var handleReward = Get<HandleVideoAdsRewardSignal>();
			Action<string, int> onReward = (id, amount) => handleReward.Dispatch(new HandleVideoAdsReward.Reward { name = RewardId.Lives, amount = amount });

			ads.Refresh();
			Assert.Equal(GetAdSpinStatus.Status.AdsUnavailable, AdSpinStatus());
			ads.ShowAd(onReward);
			Assert.Equal(maxLives - 2, user.lives);

			RewardedVideoRequester.OfferTestAd("lives", "Lives", 5);
			ads.Refresh();
			Assert.Equal(GetAdSpinStatus.Status.AdsAvailable, AdSpinStatus());
			ads.ShowAd(onReward);

			// Five lives are paid, capped at the maximum.
			Assert.Equal(VideoAdsService.State.AwardedCurrency, ads.GetState());
			Assert.Equal(maxLives, user.lives);
		}
	}

	/// <summary>
	/// Facebook connect through the game's FacebookService over the Facebook stand-in.
	/// </summary>
	public class FacebookConnectTests : ServiceTest
	{
		private const string Me = "{\"id\":\"1001\",\"first_name\":\"Ann\",\"friends\":{\"data\":[{\"id\":\"2002\",\"first_name\":\"Bob\"}]}}";

		// FacebookService and FacebookImageService require each other: binding FacebookService adds
		// each of them once, with the other services they require.
		[Fact]
		public void LoggingInRewardsTheUserOnceAndFetchesTheFriendsPlaying()
		{
			// As in the scene, the services wake once all of them are there.
			_services.SetActive(false);
			Bind<ILifeCycleService, LifeCycleService>();
			var facebook = Bind<IFacebookService, FacebookService>();
			facebook.handleFacebookLoginSignal = Get<HandleFacebookLoginSignal>();
			var identity = Bind<ISocialIdentityService, SocialIdentityService>();
			identity.resolveIdentityConflict = Get<ResolveIdentityConflictSignal>();
			identity.socialIDLoginStatusChanged = Get<SocialIDLoginStatusChangedSignal>();
			_services.SetActive(true);
			RunFrame();
			var user = Get<IUser>();
			int currency = user.currency;
			int reward = Get<ISettings>().facebookLogin.currencyReward;
			Func<string, Facebook.Unity.HttpMethod, string> graph = (query, method) => query.StartsWith("/me?") ? Me : null;

			// Nobody is signed in on the device: the login is cancelled.
			facebook.Login();
			Assert.Equal(FacebookState.LoggedOut, facebook.state);
			Assert.Equal(currency, user.currency);

			FB.LogInTestUser("1001", graph);
			facebook.Login();
			Assert.Equal(FacebookState.LoggedIn, facebook.state);
			Assert.Equal(currency + reward, user.currency);
			Assert.Contains(ShipId.HotRod, user.shipData.unlockedShipSkins);
			RunFrame();
			Assert.Equal(new[] { "Ann", "Bob" }, facebook.usersPlayingGame.Select(u => u.name));

			// Logging in again after a logout pays nothing more.
			facebook.Logout();
			FB.LogInTestUser("1001", graph);
			facebook.Login();
			Assert.Equal(FacebookState.LoggedIn, facebook.state);
			Assert.Equal(currency + reward, user.currency);
		}
	}

	/// <summary>
	/// Local notifications scheduled by SetNotifications when the app goes to the background,
	/// through the game's NotificationService over the VoxelBusters stand-in.
	/// </summary>
	public class NotificationTests : ServiceTest
	{
		private readonly IUser _user;

		public NotificationTests()
		{
			// Localization without texts answers each key with the key itself.
			Bind<ILocalizationService, LocalizationService>();
			Bind<ITwitcherFeedDataService, TwitcherFeedDataService>().feed = Get<ITwitcherUserFeed>();
			var notifications = Bind<INotificationService, NotificationService>();
			app.injector.Inject(notifications);
			RunFrame();
			_user = Get<IUser>();
			_user.hasFullLivesNotification = false;
			_user.hasReminderNotifications = false;
			_user.hasTwitcherNotifications = false;
			_user.hasNewLevelsAvailableNotification = false;
		}

		private static List<CrossPlatformNotification> Scheduled()
		{
			return NPBinding.NotificationService.ScheduledLocalNotifications.Values.OrderBy(n => n.FireDate).ToList();
		}

		[Fact]
		public void GoingToTheBackgroundSchedulesTheLivesAndReminderNotificationsAndResumingCancelsThem()
		{
			var lives = Get<ILives>();
			_user.hasFullLivesNotification = true;
			_user.hasReminderNotifications = true;
			_user.lives = lives.maxLives - 2;
			_user.nextLifeAt = ThreadSafe.Time.EpochTime() + 300;
			var expected = new List<(double, string)> { (lives.livesRefillTimeSeconds + 301, "livesrefilled") };
			foreach (int day in new[] { 1, 3, 7, 14, 30, 60, 90, 120, 150, 180 })
			{
				expected.Add(((day * 24 - 1) * 3600.0, "noactivity_" + Math.Min(day, 30)));
			}
			var before = DateTime.Now;

			UnityEngine.PlayerLoop.SetApplicationPaused(true);

			var scheduled = Scheduled();
			Assert.Equal(expected.Count, scheduled.Count);
			for (int i = 0; i < expected.Count; i++)
			{
				Assert.InRange((scheduled[i].FireDate - before).TotalSeconds, expected[i].Item1 - 1, expected[i].Item1 + 2);
				Assert.Equal("notification_loggedout_" + expected[i].Item2, scheduled[i].AlertBody);
				Assert.Equal("notification_action", scheduled[i].AndroidProperties.ContentTitle);
			}

			UnityEngine.PlayerLoop.SetApplicationPaused(false);
			Assert.Empty(Scheduled());

			// Turned off in the settings: the next time in the background schedules nothing.
			_user.hasFullLivesNotification = false;
			_user.hasReminderNotifications = false;
			UnityEngine.PlayerLoop.SetApplicationPaused(true);
			Assert.Empty(Scheduled());
			UnityEngine.PlayerLoop.SetApplicationPaused(false);
		}

		[Fact]
		public void ADailyTwitchNotificationIsMovedOutOfTheQuietHours()
		{
			_user.hasTwitcherNotifications = true;
			_user.hasStoryEnabled = true;
			Get<ITwitcherUserFeed>().nextDailyTwitchTime = DateTime.Now;
			((IUpdateable)Get<ITwitcherConfig>()).Update(JSON.Deserialize("{\"progressTwitches\":[],\"dailyTwitches\":[{\"id\":7,\"author\":\"bender\",\"likes\":[]}]}"));
			// The random delay is fixed so that the twitch would come at 3 a.m., in the quiet hours
			// (settings: none from 0 to 6 o'clock).
			var twitcher = Get<ISettings>().twitcher;
			twitcher.delayOSNotificationMinHours = twitcher.delayOSNotificationMaxHours = (float)(DateTime.Today.AddDays(1).AddHours(3) - DateTime.Now).TotalHours;

			UnityEngine.PlayerLoop.SetApplicationPaused(true);

			var notification = Assert.Single(Scheduled());
			Assert.Equal("notification_twitcher_format", notification.AlertBody);
			Assert.InRange(notification.FireDate.Hour, 6, 23);
			UnityEngine.PlayerLoop.SetApplicationPaused(false);
		}
	}
}
