using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Alsanor.Foundation.Json;
using Alsanor.Futurama;
using Alsanor.Solvovio;
using strange.extensions.injector.api;
using Xunit;

namespace Alsanor.Tests
{
	/// <summary>What the meta features of the headless app need in the tests: the UI events of an action, services the scene wires, a win.</summary>
	internal static class MetaApp
	{
		/// <summary>The UI events an action dispatches, past the loading screen it may show, one event after another.</summary>
		public static string EventsOf(IInjectionBinder app, Action action)
		{
			var events = new List<string>();
			Action<string> listener = events.Add;
			var signal = app.GetInstance<ManagedViewEventSignal>();
			signal.AddListener(listener);
			action();
			// Past the loading screen's fade-in, then its end.
			UnityEngine.PlayerLoop.RunFrame(1f);
			app.GetInstance<ILoadingScreenService>().FinishLoading();
			UnityEngine.PlayerLoop.RunFrame(1f);
			signal.RemoveListener(listener);
			return string.Join(" ", events);
		}

		/// <summary>
		/// The loading screen as BindServices wires it (BindHeadlessServices does not), with the view the scene gives it.
		/// </summary>
		public static void WireLoadingScreen(IInjectionBinder app)
		{
			var loading = (LoadingScreenService)app.GetInstance<ILoadingScreenService>();
			loading.uiTransitionState = app.GetInstance<IUITransitionState>();
			loading.onLoadingScreenActivated = app.GetInstance<LoadingScreenActivatedSignal>();
			loading.loadingSpinnerScreen = loading.gameObject.AddComponent<LoadingScreenView>();
			loading.loadingSpinnerScreen.animator = loading.gameObject.AddComponent<UnityEngine.Animator>();
		}

		/// <summary>
		/// The CDN content service as BindServices binds it and InitApp starts it; BindHeadlessServices leaves it
		/// out, and the world map's content check needs it.
		/// </summary>
		public static void BindCdnContent(IInjectionBinder app)
		{
			var services = new UnityEngine.GameObject("Services");
			services.AddComponent<CDNService>();
			var cdnContent = services.AddComponent<CDNContentService>();
			var cdn = app.GetInstance<ICDNConfig>();
			cdnContent.Init(false, cdn.startDelaySeconds, cdn.directoriesToSync);
			app.Bind<ICDNContentService>().ToValue(cdnContent).CrossContext();
		}

		/// <summary>Winning the current level, as the game context reports the match end.</summary>
		public static void Win(IInjectionBinder app)
		{
			app.GetInstance<HandleMatchEndSignal>().Dispatch(LastRoundStatistics.Result.Won, 3000);
		}
	}

	/// <summary>A daily bucks subscription bought in the shop, and the claim popup decided on arriving at the world map.</summary>
	public class DailyBucksTests
	{
		[Fact]
		public void ABoughtSubscriptionStartsTodayAndTheMapOffersEachDaysClaimOnce()
		{
			var app = HeadlessApp.Start(0);
			MetaApp.BindCdnContent(app);
			var user = app.GetInstance<IUser>();
			var uiState = app.GetInstance<IUIState>();
			int currency = user.currency;

			// The bucks come a day at a time; the claim screen waits for the store's success.
			Assert.Equal("", MetaApp.EventsOf(app, () => app.GetInstance<BuyBundleSignal>().Dispatch("daily_bucks")));
			Assert.True(user.dailyBucks.IsSubcriptionActive());
			Assert.Equal((30, 20, 30), (user.dailyBucks.duration, user.dailyBucks.bucksAmount, user.dailyBucks.claimedDays.Length));
			Assert.Equal(currency, user.currency);
			Assert.Equal("!ShowDailyBucksClaim", MetaApp.EventsOf(app, () => uiState.shop.onPurchaseFinished(true)));

			var setWorld = app.GetInstance<SetWorldAndLoadAsyncSignal>();
			Assert.Equal("!ShowWorldMap", MetaApp.EventsOf(app, () => setWorld.Dispatch(0, SetWorldAndLoadAsync.Context.Initial)));
			Assert.True(uiState.dailyBucks.shouldShowClaimPopup);

			// Today claimed (as DailyBucksClaimMediator.OnClaim marks it): no popup again today.
			user.dailyBucks.claimedDays[0] = true;
			user.dailyBucks.lastClaim = DateTime.Now.Date;
			setWorld.Dispatch(0, SetWorldAndLoadAsync.Context.Initial);
			Assert.False(uiState.dailyBucks.shouldShowClaimPopup);

			// A subscription whose days are over offers nothing.
			user.dailyBucks.subscriptionStart = DateTime.Now.Date.AddDays(-30);
			user.dailyBucks.lastClaim = DateTime.MinValue;
			user.dailyBucks.claimedDays = new bool[30];
			setWorld.Dispatch(0, SetWorldAndLoadAsync.Context.Initial);
			Assert.False(uiState.dailyBucks.shouldShowClaimPopup);
		}
	}

	/// <summary>
	/// A card won at the end of a new level's round, the collection filled with AddCardToCollection and
	/// traded in with ClaimCollectionRewards.
	/// </summary>
	public class CollectionsTests
	{
		[Fact]
		public void ARoundWinsACardAndACompleteCollectionIsTradedForItsRewards()
		{
			var app = HeadlessApp.Start(1);
			var user = app.GetInstance<IUser>();
			var cards = user.collectionsData;
			var collections = app.GetInstance<ICollections>();

			MetaApp.Win(app);
			// The first round of the period reaches the one-round threshold; a replay of the level earns nothing.
			Assert.Equal(1, cards.roundsPlayedInPeriod);
			string won = Assert.Single(cards.cardsToClaim);
			MetaApp.Win(app);
			Assert.Equal(1, cards.roundsPlayedInPeriod);

			var claim = app.GetInstance<ClaimCollectionRewardsSignal>();
			int currency = user.currency;
			app.GetInstance<AddCardToCollectionSignal>().Dispatch(collections.GetCard(won));
			// An incomplete collection grants nothing.
			claim.Dispatch("crew");
			Assert.Equal((currency, 1), (user.currency, cards.GetCardCount(won)));

			app.GetInstance<AddCardToCollectionSignal>().Dispatch(collections.GetCard(won == "fry" ? "leela" : "fry"));
			claim.Dispatch("crew");
			Assert.Equal(currency + 50, user.currency);
			Assert.True(cards.hasRewardBarExtension);
			// The cards are traded in: known, but no longer owned.
			Assert.Equal(new[] { 0, 0 }, new[] { cards.GetCardCount("fry"), cards.GetCardCount("leela") });
			claim.Dispatch("crew");
			Assert.Equal(currency + 50, user.currency);
		}
	}

	/// <summary>The card shop: a card bought with BuyCardSignal costs its price and waits to be claimed into the collection.</summary>
	public class CardShopTests
	{
		[Fact]
		public void ABoughtCardCostsItsPriceAndShortOfCurrencyTheShopsOpen()
		{
			var app = HeadlessApp.Start(0);
			var user = app.GetInstance<IUser>();
			var card = app.GetInstance<ICollections>().GetCard("fry");
			var buy = app.GetInstance<BuyCardSignal>();
			int bought = 0;
			user.currency = 100;

			Assert.Equal("", MetaApp.EventsOf(app, () => buy.Dispatch(true, () => bought++, card, 60)));
			Assert.Equal((40, 1), (user.currency, bought));
			Assert.Equal(new[] { "fry" }, user.collectionsData.cardsToClaim);
			Assert.True(user.cardOffers.boughtTiers[card.tier]);

			// Short of currency the currency shop opens for the shortfall; when its purchase ends unpaid, the card shop.
			Assert.Equal("!OutOfCurrency", MetaApp.EventsOf(app, () => buy.Dispatch(true, () => bought++, card, 60)));
			Assert.Equal(20, app.GetInstance<IUIState>().outOfCurrency.amountCurrencyRequired);
			Assert.Equal("!AddCards", MetaApp.EventsOf(app, () => app.GetInstance<IUIState>().shop.onPurchaseFinished(false)));
			Assert.Equal("Background>Shop>AddCards", app.GetInstance<IUIFlow>().screenStack);
			Assert.Equal((40, 1), (user.currency, bought));
		}
	}

	/// <summary>
	/// Twitches unlocked after a won level (UnlockTwitches, as WonMediator dispatches it) and the daily twitches of
	/// passed OS notifications (ScheduleDailyTwitch), kept by the feed data service in twitcherFeed.json.
	/// </summary>
	public class TwitcherTests : SceneServices
	{
		[Fact]
		public void AWonLevelUnlocksTheFeedAndAPassedNotificationBringsTheDailyTwitch()
		{
			var app = HeadlessApp.Start(1);
			// The feed data service as BindServices binds it, on the services object beside a signed-out SBS client.
			Utils.StoragePaths.SecureStoragePath = _dir;
			_services.AddComponent<SbsCoreService>().enabled = false;
			var dataService = _services.AddComponent<TwitcherFeedDataService>();
			UnityEngine.PlayerLoop.RunFrame(1f / 60f);
			var feed = app.GetInstance<ITwitcherUserFeed>();
			dataService.feed = feed;
			app.Bind<ITwitcherFeedDataService>().ToValue(dataService);
			var shown = new List<int>();
			app.GetInstance<ShowTwitcherNotificationSignal>().AddListener(twitch => shown.Add(twitch.id));
			var unlock = app.GetInstance<UnlockTwitchesSignal>();
			Func<int[]> ids = () => feed.items.Select(item => item.id).ToArray();

			// Below the unlock level the feed stays empty.
			unlock.Dispatch();
			Assert.Empty(ids());
			MetaApp.Win(app);
			unlock.Dispatch();
			// The first twitch announces the feed.
			Assert.Equal(new[] { 1 }, shown);
			Assert.Equal(new[] { 1 }, ids());
			Assert.Equal(DateTime.MaxValue, feed.nextDailyTwitchTime);

			// A notification that went off two days ago brings the next daily twitch.
			feed.dailyTwitchOSNotificationTimes.Add(DateTime.Now.AddDays(-2));
			app.GetInstance<ScheduleDailyTwitchSignal>().Dispatch();
			Assert.Equal(new[] { 1, 10 }, ids());
			Assert.Empty(feed.dailyTwitchOSNotificationTimes);
			Assert.InRange(feed.nextDailyTwitchTime, DateTime.Now.AddSeconds(9), DateTime.Now.AddSeconds(300));

			// Once that time has come, there is no daily twitch left to show.
			feed.nextDailyTwitchTime = DateTime.Now.AddSeconds(-1);
			unlock.Dispatch();
			Assert.Equal(new[] { 1 }, shown);
			var saved = new TwitcherUserFeed();
			saved.Update(dataService.LoadFromDisk());
			Assert.Equal(JSON.Serialize(feed.Export()), JSON.Serialize(saved.Export()));
		}
	}

	/// <summary>A test double of an interface: it records the calls made on it and answers each with its type's default.</summary>
	public class Recorder<T> : DispatchProxy
	{
		public readonly List<(string name, object[] args)> calls = new List<(string, object[])>();

		public static T Create()
		{
			return DispatchProxy.Create<T, Recorder<T>>();
		}

		protected override object Invoke(MethodInfo method, object[] args)
		{
			calls.Add((method.Name, args));
			if (method.Name == "GetViewType")
			{
				return typeof(T);
			}
			return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
		}
	}

	/// <summary>The settings screen's toggles, through SettingsMediator on a mediated settings view, change the user and save it.</summary>
	public class SettingsScreenTests : SceneServices
	{
		[Fact]
		public void TogglesChangeTheUserAndTheSavedUserData()
		{
			var app = HeadlessApp.Start(0);
			// The services the screen needs, as BindServices binds them: the user data on disk, and the help and sign-in
			// services, which no toggle calls.
			Utils.StoragePaths.SecureStoragePath = _dir;
			Services.SBS.Init(ServiceConstant.sbsGameId, true, "1.12.0");
			var userData = _services.AddComponent<UserDataService>();
			UnityEngine.PlayerLoop.RunFrame(1f / 60f);
			app.Bind<IUserDataService>().ToValue(userData);
			app.Bind<IHelpshiftService>().ToValue(Recorder<IHelpshiftService>.Create());
			app.Bind<ISocialIdentityService>().ToValue(Recorder<ISocialIdentityService>.Create());
			var view = Recorder<ISettingsView>.Create();
			app.GetInstance<Strange.Mediators.MediateViewSignal>().Dispatch(view);
			var user = app.GetInstance<IUser>();
			// The handlers the mediator gives the view's options when it registers.
			Func<string, Action<bool>> option = name => ((Recorder<ISettingsView>)(object)view).calls
				.Where(call => call.name == name).Select(call => (Action<bool>)call.args[4]).First(handler => handler != null);

			option("RefreshEnableStoryOption")(false);
			Assert.False(user.hasStoryEnabled);
			option("RefreshDownloadOption")(true);
			Assert.True(user.hasDownloadWIFIOnly);
			Assert.True(app.GetInstance<IAssetService>().downloadOnWIFIOnly);

			var saved = new User();
			saved.UpdateLocal(userData.LoadFromDisk());
			Assert.False(saved.hasStoryEnabled);
			Assert.True(saved.hasDownloadWIFIOnly);
		}
	}

	/// <summary>A new user's first session: world 0's intro comic over the game of its first level, which starts after both.</summary>
	public class FirstSessionTests
	{
		[Fact]
		public void ANewUserStartsWithTheIntroComicOverTheFirstLevel()
		{
			var app = HeadlessApp.Start(0);
			MetaApp.WireLoadingScreen(app);
			// The help service as BindServices binds it; the start only asks it for a received notification.
			app.Bind<IHelpshiftService>().ToValue(Recorder<IHelpshiftService>.Create());
			var comic = app.GetInstance<IUIState>().comic;
			int started = 0;
			app.GetInstance<StartGameSignal>().AddListener(() => started++);

			Assert.Equal("!Reset !ShowTutorialGame", MetaApp.EventsOf(app, () => app.GetInstance<InitSessionSignal>().Dispatch()));
			Assert.Equal("Game|GameHUD>Comic", app.GetInstance<IUIFlow>().screenStack);
			Assert.Same(app.GetInstance<IWorldConfig>().worlds[0].comics[0], comic.comicData);
			comic.callback();
			Assert.Equal(0, started);
			app.GetInstance<GameLoadedSignal>().Dispatch();
			Assert.Equal(1, started);
		}
	}

	/// <summary>The story of worlds.json, a level started from the map with its comic once, and the modals read with it.</summary>
	public class ComicTests
	{
		[Fact]
		public void ALevelStartsWithItsComicUntilTheComicHasBeenSeen()
		{
			var app = HeadlessApp.Start(0);
			MetaApp.WireLoadingScreen(app);
			var user = app.GetInstance<IUser>();
			var world = app.GetInstance<IWorldConfig>().worlds[0];
			Func<int, string> start = level => MetaApp.EventsOf(app, () => app.GetInstance<StartLevelSignal>().Dispatch(level));

			Assert.Equal("!StartLevelWithComic", start(1));
			Assert.Equal(1, app.GetInstance<ILevelDataProvider>().currentLevelIndex);
			Assert.Equal("!LoadGame", start(2));
			// Seen, as ComicMediator marks it at its end.
			user.progressMarkers.AddComic(user.GetCurrentHardMode(), 0, world.GetComic(1, Comic.DisplayTime.LevelStart));
			Assert.Equal("!LoadGame", start(1));

			var modal = world.GetModal(2, Modal.DisplayTime.LevelWon);
			Assert.Equal(new[] { "fry:happy", "leela:angry" }, modal.steps.Select(step => step.character + ":" + step.expression));
			Assert.Null(world.GetModal(2, Modal.DisplayTime.LevelStart));
		}
	}

	/// <summary>Hard mode: past the last world the game is finished once, and hard mode replays the worlds from the start.</summary>
	public class HardModeTests
	{
		[Fact]
		public void TheEndOfTheWorldsFinishesTheGameOnceAndHardModeStartsAgainFromTheIntro()
		{
			var app = HeadlessApp.Start(0);
			MetaApp.WireLoadingScreen(app);
			var user = app.GetInstance<IUser>();
			Action pastTheLastWorld = () => app.GetInstance<SetWorldAndLoadAsyncSignal>().Dispatch(1, SetWorldAndLoadAsync.Context.MetaMap);

			Assert.Equal("!GameFinished", MetaApp.EventsOf(app, pastTheLastWorld));
			Assert.Equal("!Reset !ShowWorldMap", MetaApp.EventsOf(app, pastTheLastWorld));

			// Hard mode starts again as a first session does.
			Assert.Equal("!Reset !ShowTutorialGame", MetaApp.EventsOf(app, () => app.GetInstance<UnlockHardModeSignal>().Dispatch()));
			Assert.Equal(new Progress { hardMode = 1, world = 0, level = -1 }, user.levelProgress);
			Assert.True(user.hardModeActive);
			Assert.Equal((1, 0), (user.GetCurrentHardMode(), app.GetInstance<ILevelDataProvider>().currentLevelIndex));
			// The new hard mode has not been finished yet.
			Assert.Equal("!ShowHardModeUnlocked", MetaApp.EventsOf(app, pastTheLastWorld));
		}
	}

	/// <summary>
	/// The offer popup, through OfferMediator on a mediated offer screen, when no offer is available: it is filled
	/// when mediated and again on each payment status change, and without an offer it sets nothing and goes on.
	/// </summary>
	public class OfferScreenTests
	{
		[Fact]
		public void WithoutAnOfferTheMediatedScreenAndAPaymentStatusChangeSetNoTitleAndDoNotThrow()
		{
			var app = HeadlessApp.Start(0);
			// The store as BindServices binds it; the headless start has none.
			app.Bind<IPaymentService>().ToValue(Recorder<IPaymentService>.Create());
			Assert.False(app.GetInstance<IOffers>().offerAvailable);
			// The offer screen as its prefab holds it: a managed view around the offer layout with its title label (outside
			// the layout, so the layout's copy writes to this one).
			var title = new UnityEngine.GameObject("Title").AddComponent<TMPro.TextMeshProUGUI>();
			var layout = new UnityEngine.GameObject("OfferLayout");
			layout.AddComponent<UnityEngine.RectTransform>();
			layout.AddComponent<OfferView>().title = title;
			var screen = new UnityEngine.GameObject("Offer").AddComponent<ManagedView>();
			screen.viewId = "Prefabs/UI/Offer";
			screen._portraitScreen = layout.GetComponent<OfferView>();

			// Mediating wires the view up, which fills it.
			app.GetInstance<Strange.Mediators.MediateViewSignal>().Dispatch(screen);
			Assert.Equal("", title.text);
			// A payment status change fills it again.
			app.GetInstance<PaymentServiceStatusChangedSignal>().Dispatch(PaymentService.ProductStatusUpdate.NewDataAvailable);
			Assert.Equal("", title.text);
		}
	}

	/// <summary>
	/// The world map's sidebar, through SidebarMediator on a mediated sidebar: its tabs tapped open, switch and close
	/// it, and the UI state and the sounds follow what the panel does.
	/// </summary>
	public class SidebarTests
	{
		[Fact]
		public void TheOpenTabTappedAgainClosesTheSidebarAndAnotherTabSwitchesToIt()
		{
			var app = HeadlessApp.Start(0);
			var audio = Recorder<IAudioService>.Create();
			app.Bind<IAudioService>().ToValue(audio);
			var sidebar = app.GetInstance<IUIState>().sidebar;
			// The sidebar as the world map's prefab holds it: a managed view of the world map's screen around the
			// sidebar layout, with its panel, overlay and the content of tabs 1 and 2.
			// The layout is a prefab: only the copy the screen shows wakes up.
			var layout = new UnityEngine.GameObject("SidebarLayout");
			layout.SetActive(false);
			layout.AddComponent<UnityEngine.RectTransform>();
			var view = layout.AddComponent<SidebarView>();
			view.panel = new UnityEngine.GameObject("Panel").AddComponent<UnityEngine.RectTransform>();
			view.contentPrefabs = new[] { "Tab0", "Tab1", "Tab2" };
			Func<string, UnityEngine.GameObject> content = name => new UnityEngine.GameObject(name).AddComponent<UnityEngine.RectTransform>().gameObject;
			view.contentViews = new[] { null, content("Tab1"), content("Tab2") };
			view.contentContainer = new UnityEngine.GameObject("Content");
			view.tabButtons = new SidebarTabButtonView[0];
			view.rivetsTransform = new UnityEngine.GameObject("Rivets").transform;
			view.borderTransform = new UnityEngine.GameObject("Border").transform;
			view.closeToucharea = new UnityEngine.GameObject("CloseArea");
			view.darkoverlay = new UnityEngine.GameObject("Overlay").AddComponent<UnityEngine.UI.Image>();
			view.contentGroup = new UnityEngine.GameObject("Group").AddComponent<UnityEngine.CanvasGroup>();
			var screen = new UnityEngine.GameObject("Sidebar").AddComponent<ManagedView>();
			// Its screen is found by the world map's prefab id.
			screen.viewId = "Prefabs/UI/WorldMap";
			screen._portraitScreen = view;
			app.GetInstance<Strange.Mediators.MediateViewSignal>().Dispatch(screen);
			// The world map shown makes the sidebar take input, once its closing slide is over.
			app.GetInstance<ManagedViewEventSignal>().Dispatch("!ShowWorldMap");
			UnityEngine.PlayerLoop.RunFrame(1f);
			var shown = (SidebarView)screen.currentView;
			Action<int> tap = tab =>
			{
				// As a tab button does.
				shown.OnSwitchTab(tab);
				// Past the panel's slide, when the sidebar takes input again.
				UnityEngine.PlayerLoop.RunFrame(1f);
			};

			tap(1);
			Assert.True(sidebar.open);
			tap(2);
			Assert.True(sidebar.open);
			// The open tab tapped again closes the panel, and the state with it.
			tap(2);
			Assert.False(sidebar.open);
			Assert.False(view.closeToucharea.activeSelf);
			Assert.Equal(new[] { AudioId.SideBarOpen, AudioId.SideBarTabSwitch, AudioId.SideBarClosed },
				((Recorder<IAudioService>)(object)audio).calls.Where(call => call.name == "Play").Select(call => (AudioId)call.args[0]));
		}
	}
}
