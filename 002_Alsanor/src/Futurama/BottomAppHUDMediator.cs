/*
 * Runs the bottom HUD bar: WireUp hooks the view's button events to handlers and TearDown unhooks
 * them, and each slow-update tick polls the ad spin status and redraws the whole bar through
 * RefreshView. RefreshView reads user progress, settings and services to set the twitcher counter,
 * the visibility of several buttons, the offer and event countdowns and the hard mode switch. Most
 * button handlers check that input is accepted, then open a screen by dispatching a "!…" view
 * event, often inside a loading screen callback. The ad spin status is stored between ticks so
 * that the end of its timer can be detected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.ThreadSafe;

namespace Alsanor.Futurama
{
	public class BottomAppHUDMediator : ManagedMediator<IBottomAppHUDView>
	{
		[Inject] public ILoadingScreenService loadingScreenService { get; set; }
		[Inject] public IUIState uiState { get; set; }
		[Inject] public ILevelDataProvider levelDataProvider { get; set; }
		[Inject] public ITwitcherUserFeed twitcherUserFeed { get; set; }
		[Inject] public IUser user { get; set; }
		[Inject] public ISettings settings { get; set; }
		[Inject] public IVideoAdsService videoAdsService { get; set; }
		[Inject] public SlowUpdateSignal slowUpdate { get; set; }
		[Inject] public GetAdSpinStatusSignal getAdSpinStatus { get; set; }
		[Inject] public IPricing pricing { get; set; }
		[Inject] public IEvents events { get; set; }
		[Inject] public IOffers offers { get; set; }
		[Inject] public ICollections collections { get; set; }
		[Inject] public ShowCollectionsSignal showCollections { get; set; }
		[Inject] public IShips ships { get; set; }
		[Inject] public ITrackingService trackingService { get; set; }
		[Inject] public IFacebookService facebookService { get; set; }
		[Inject] public SetWorldAndLoadAsyncSignal setWorldAndLoadAsync { get; set; }
		[Inject] public IWorldConfig worldConfig { get; set; }
		[Inject] public UnlockHardModeSignal unlockHardMode { get; set; }

		private const string OFFER_TYPE_STARTER_PACK = "starterpack";
		private const string TIMER_FORMAT_STRING = "{0:00}:{1:00}:{2:00}";
		/// <summary>
		/// Status from the previous slow-update tick; until the first tick it holds the enum's
		/// default value.
		/// </summary>
		private GetAdSpinStatus.Status _adSpinStatus;
		/// <summary>
		/// Copied from user.hardModeActive in WireUp; RefreshView uses it to pick the hard mode
		/// switch labels and its last argument.
		/// </summary>
		private bool _isHardMode ;

		protected override void WireUp()
		{
			view.onStoryBookPressed += OnStoryBookPressed;
			view.onTwitcherButtonClick += OnTwitcherButtonClick;
			view.onAdSpinButtonClick += OnAdSpinButtonPressed;
			view.onOffer += OnStarterPack;
			view.onEventInfo += OnEventInfo;
			view.onCollections += OnCollections;
			view.onShipSelector += OnShipSelector;
			view.onSendRequests += OnSendRequests;
			view.onHardMode += OnHardMode;

			slowUpdate.AddListener(OnSlowUpdate);
			// Asks the ad service for one refresh when the bar is wired up; later refreshes come
			// only from OnSlowUpdate.
			videoAdsService.Refresh(false);

			// Draws the ad spin button right away, before the first slow-update tick has set
			// _adSpinStatus.
			UpdateAdSpinButton();
			
			_isHardMode = user.hardModeActive;
		}

		protected override void TearDown()
		{
			view.onStoryBookPressed -= OnStoryBookPressed;
			view.onTwitcherButtonClick -= OnTwitcherButtonClick;
			view.onAdSpinButtonClick -= OnAdSpinButtonPressed;
			view.onOffer -= OnStarterPack;
			view.onEventInfo -= OnEventInfo;
			view.onCollections -= OnCollections;
			view.onShipSelector -= OnShipSelector;
			view.onSendRequests -= OnSendRequests;
			view.onHardMode -= OnHardMode;

			slowUpdate.RemoveListener(OnSlowUpdate);
		}

		private void OnSlowUpdate(float delta)
		{
			var result = new ReturnValue<GetAdSpinStatus.Status>();
			getAdSpinStatus.Dispatch(result);
			// Refreshes only on the tick where the status leaves Timer. If the previous tick was
			// Timer and this one is not, it refreshes once; on the next tick the stored status is
			// no longer Timer, so it does not repeat.
			if (_adSpinStatus == GetAdSpinStatus.Status.Timer && result.value != GetAdSpinStatus.Status.Timer)
			{
				videoAdsService.Refresh(false);
			}
			_adSpinStatus = result.value;
			RefreshView();
		}

		void OnAdSpinButtonPressed()
		{
			loadingScreenService.StartLoading(() =>
			{
				managedViewEvent.Dispatch("!ShowSpin");
			});
		}

		void OnStoryBookPressed()
		{
			uiState.storyBook.Reset();
			uiState.storyBook.startWorld = levelDataProvider.currentWorldIndex;
			uiState.storyBook.startComic = 0;

			loadingScreenService.StartLoading(() =>
			{
				managedViewEvent.Dispatch("!StoryBook");
			});

			// After the story book opens, taps on the offer button no longer reach OnStarterPack.
			view.onOffer -= OnStarterPack;
		}
		
		void OnSendRequests()
		{
			managedViewEvent.Dispatch("!ShowSendRequests");
		}
		
		void OnHardMode()
		{
			if(IsAcceptingInput())
			{
				// A hard mode value of zero or less means hard mode is still locked, so the unlock
				// flow is dispatched instead of a toggle.
				if(user.levelProgress.hardMode <= 0)
				{
					unlockHardMode.Dispatch();
				}
				else
				{
					user.hardModeActive = !user.hardModeActive;

					// Turning hard mode on loads the world saved in the user's progress; turning
					// it off loads the last world index. With 10 worlds that is index 9.
					int newWorld = user.hardModeActive ? user.levelProgress.world :  levelDataProvider.worlds.Count -1;
					setWorldAndLoadAsync.Dispatch(newWorld, SetWorldAndLoadAsync.Context.HardMode);
				}
			}
		}
		
		private int GetSecondsUntilNextSpin()
		{
			int now = Time.EpochTime();
			// Goes negative once nextAdSpinAt has passed.
			return user.nextAdSpinAt - now;
		}

		void UpdateAdSpinButton()
		{
			// Uses Progress comparison against a Progress built from the configured global unlock
			// level.
			bool notUnlockedYet = !(user.levelProgress >= new Progress(settings.adSpin.unlockedAtGlobalLevel));
			// A locked feature or a blacklisted device hides the button and skips the timer text.
			if (notUnlockedYet || videoAdsService.GetState() == VideoAdsService.State.DeviceBlacklisted)
			{
				view.SetAdSpinVisibility(false);
				return;
			}
			
			int adSpinAvailableIn = GetSecondsUntilNextSpin();
			var timespan = TimeSpan.FromSeconds(adSpinAvailableIn);
			view.SetAdSpinState(_adSpinStatus, events.currentEventType == EventTypeId.DoubleAdSpinReward);
			// Shows minutes and zero-padded seconds, so 125 seconds becomes "2:05". Hours are not
			// shown, so 3725 seconds also becomes "2:05".
			view.SetAdSpinText(timespan.Minutes + ":" + (timespan.Seconds < 10 ? "0" : string.Empty) + timespan.Seconds);
		}

		#region View

		public override void RefreshView()
		{
			// Unread twitcher items are counted only when the story is enabled; otherwise the
			// counter gets 0.
			int newUnreadItemsCount = 0;
			if (user.hasStoryEnabled)
			{
				foreach (var items in twitcherUserFeed.items)
				{
					if (items.dateTime > twitcherUserFeed.lastTwitchOpenTime)
					{
						newUnreadItemsCount++;
					}
				}
			}
			
			view.SetTwitcherVisibility(user.levelProgress >= new Progress(settings.twitcher.unlockLevel));
			view.SetTwitcherCounter(newUnreadItemsCount);
            view.SetShipSelectorVisiblility(user.levelProgress >= ships.unlockLevel);

			UpdateAdSpinButton();
			UpdateOfferButton();
			UpdateEvents();
			view.SetsendRequestVisibility(facebookService.state == FacebookState.LoggedIn);
            view.SetCollectionVisibility(settings.abTests.collectionsAvailable && user.levelProgress >= collections.unlockWorldLevel, user.collectionsData.cardsToClaim.Count > 0);
            
            // Builds a progress point whose world equals the number of configured worlds. The hard
            // mode switch is enabled once user.levelProgress reaches the point that Previous()
            // returns.
            var firstWorld = new Progress
            {
	            hardMode = 0,
	            world = worldConfig.worlds.Count(),
	            level = 0
            };
            Progress firstVisited = firstWorld.Previous();                     
            view.SetHardMode(
	            localizationService.GetText(_isHardMode ? "ui_regularmode_hud_switch_button_goto" : "ui_hardmode_hud_switch_button_goto"),
	            localizationService.GetText(_isHardMode ? "ui_regularmode_hud_switch_button" : "ui_hardmode_hud_switch_button"),
	            (firstVisited <= user.levelProgress), 
	            !_isHardMode);
		}

		void UpdateOfferButton()
		{
			if (ShouldShowStarterPack())
			{
				// Time left is unlock time plus timerHours×3600 minus now. For example, unlock
				// 1000, 24 hours and now 50000 gives 37400 s, shown as "10:23:20". TotalHours is
				// cast to int, so times longer than a day show 24 or more hours.
				var timePassed = TimeSpan.FromSeconds(user.starterPackUnlockTime + pricing.starterPack.timerHours * 3600 - Time.EpochTime());
				var timerText = string.Format(TIMER_FORMAT_STRING, (int)timePassed.TotalHours, timePassed.Minutes, timePassed.Seconds);
				view.offerText = localizationService.GetText("ui_starterpack_title");
				view.SetOffer(true, OFFER_TYPE_STARTER_PACK, timerText);
			}
			else if( offers.offerAvailable )
			{
				// Same hh:mm:ss format, counted down to the offer's end time.
				var timeSpan = offers.currentOffer.end - Time.UtcNow();
				var timerText = string.Format(TIMER_FORMAT_STRING, (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds);
				view.offerText = localizationService.GetText("ui_offer_apphud_button");
				view.SetOffer(true, offers.currentOffer.id, timerText);
			}
			else
			{
				view.SetOffer(false, null, null);
			}
		}

		void UpdateEvents()
		{
			// With no current event, the view gets a null timer and an empty name.
			string timerText = null;
			string eventName = string.Empty;
			if(events.currentEvent != null)
			{
				var timeSpan = events.currentEvent.end - Time.UtcNow();
				timerText = string.Format(TIMER_FORMAT_STRING, (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds);
				eventName = events.currentEventType.ToString();
			}
			
			view.SetEvent(events.currentEvent != null, eventName, timerText);
			// The label is set whether or not an event is running.
			view.eventText = localizationService.GetText("ui_event_apphud_button");
		}

		bool ShouldShowStarterPack()
		{
		    int currentTime = Time.EpochTime();
			int expiryTime = user.starterPackUnlockTime + pricing.starterPack.timerHours * 3600;

			// True only while now is in the window from the unlock time up to unlock +
			// timerHours×3600, the pack is not bought and payments are enabled. An unlock time of
			// 0 or less means there is no starter pack.
			return 
				user.starterPackUnlockTime > 0 && 
				currentTime >= user.starterPackUnlockTime &&
				currentTime < expiryTime &&
				!user.hasBoughtStarterPack &&
				!settings.disablePayments;
		}
		
		#endregion

		#region Events

		void OnTwitcherButtonClick()
		{
			IfAcceptingInput(() =>
			{
				uiState.twitcher.source = UIState.Twitcher.Source.WorldMap;

				loadingScreenService.StartLoading(() =>
				{
					managedViewEvent.Dispatch("!ShowTwitcher");
				});
			});
		}

		void OnStarterPack()
		{
			IfAcceptingInput(() =>
			{
				if (ShouldShowStarterPack())
				{
					// The callback is set before the shop opens, and it returns to the world map
					// whether or not the purchase succeeded.
					uiState.shop.onPurchaseFinished = (success) =>
					{
						managedViewEvent.Dispatch("!ShowWorldMap");
					};
					
					managedViewEvent.Dispatch("!ShowStarterPack");
					uiState.starterPack.trackingOrigin = UIState.StarterPack.TrackingOrigin.WorldMap;
				}
				else
				{
					// When the starter pack window is closed, the same button opens the general
					// offer screen.
					managedViewEvent.Dispatch("!ShowOffer");
				}
			});
		}

		void OnEventInfo()
		{
			IfAcceptingInput(() =>
			{
				managedViewEvent.Dispatch("!ShowEventInfo");
			});
		}

		void OnCollections()
		{
			// Set before the input check, so it changes even when the tap is ignored.
			uiState.collections.referralCollections = UIState.Collections.Referral.Map;
			IfAcceptingInput(showCollections.Dispatch);
		}

	    void OnShipSelector()
	    {
		    if (IsAcceptingInput())
		    {
			    // Tracking happens only when input is accepted, before the loading screen starts.
			    TrackOpenShipSelector(user.shipData.unlockedShipSkins.Count);
				loadingScreenService.StartLoading(() =>
				{
					managedViewEvent.Dispatch("!ShowShipSelector");
				});
		    }
		}

	    void TrackOpenShipSelector(int shipsUnlockedCount)
	    {
		    // Sends a "Ship" tracking event with the fixed values "Open" and "Map" and the count
		    // of unlocked ship skins.
		    var customValues = new Dictionary<string, object>()
		    {
			    { "st1", "Open" },
			    { "st2", "Map" },
			    { "ei1", shipsUnlockedCount },

		    };
		    trackingService.TrackEvent("Ship", customValues);
	    }

		#endregion
	}
}
