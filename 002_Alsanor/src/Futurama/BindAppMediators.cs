/*
 * Hands the injected mediator mapping one pair of view interface and mediator type for each app
 * screen or widget, and does nothing else. Execute is a flat run of Register calls with the
 * interface as the first generic argument and the mediator as the second, so the pairs are plain
 * data and adding a screen means adding one line. Within these files IMediatorMapping is bound
 * only by BindAppModels, as a singleton, so that command has to have executed before this one or
 * the injected property has nothing to resolve to.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Holds no state of its own; everything it changes lives in the injected mapping.
	/// </summary>
	public class BindAppMediators : Command
	{
		public BindAppMediators()
		{
		}

		/// <summary>
		/// Filled by property injection before Execute runs, and it is the same singleton instance
		/// that every other consumer of IMediatorMapping receives, so the registrations made here
		/// are the ones they see.
		/// </summary>
		[Inject]
		public Alsanor.Strange.Mediators.IMediatorMapping mediatorMap { get; set; }

		public override void Execute()
		{
			// Opens a timing section named after the command; the matching MarkEnd sits after the
			// last registration, so a throw from any Register call skips it.
			Alsanor.Utils.Timer.Mark("BindAppMediators");
			// Only the generic arguments carry data here; nothing in Execute reads a return value
			// or depends on the order of these calls.
			mediatorMap.Register<IAppView, AppMediator>();
			mediatorMap.Register<IWorldMapView, WorldMapMediator>();
			mediatorMap.Register<IGameContainerView, GameContainerMediator>();
			mediatorMap.Register<IStartView, StartMediator>();
			mediatorMap.Register<IPregameBoostView, PregameBoostMediator>();
			mediatorMap.Register<IPreGameBoostsTutorialSuccessView, PreGameBoostsTutorialSuccessMediator>();
			mediatorMap.Register<IBucksTutorialSuccessView, BucksTutorialSuccessMediator>();
			mediatorMap.Register<IPauseView, PauseMediator>();
			mediatorMap.Register<ILostView, LostMediator>();
			mediatorMap.Register<IWonView, WonMediator>();
			mediatorMap.Register<IAppHUDView, AppHUDMediator>();
			mediatorMap.Register<ILivesAddedView, LivesAddedMediator>();
			mediatorMap.Register<ILivesAddedTutorialView, LivesAddedTutorialMediator>();
			mediatorMap.Register<IGameHUDView, GameHUDMediator>();
			mediatorMap.Register<IBossBattleHUDView, BossBattleHUDMediator>();
			mediatorMap.Register<IExtraMovesView, ExtraMovesMediator>();
			mediatorMap.Register<IExtraHealthView, ExtraHealthMediator>();
			mediatorMap.Register<IClimberContinueView, ClimberContinueMediator>();
			mediatorMap.Register<IWonBannerView, WonBannerMediator>();
			mediatorMap.Register<IObjectivesBannerView, ObjectivesBannerMediator>();
			mediatorMap.Register<IInboxView, InboxMediator>();
			mediatorMap.Register<IBottomAppHUDView, BottomAppHUDMediator>();
			mediatorMap.Register<ISettingsView, SettingsMediator>();
			mediatorMap.Register<IUpdateView, UpdateMediator>();
			mediatorMap.Register<IRateUsView, RateUsMediator>();
			mediatorMap.Register<ILikeUsView, LikeUsMediator>();
			mediatorMap.Register<IFeedbackView, FeedbackMediator>();
			mediatorMap.Register<IContentMissingView, ContentMissingMediator>();
			// The mediator name need not echo the view name: ISpinWindowView is served by
			// AdSpinMediator, so search by interface when tracing which mediator handles a view.
			mediatorMap.Register<ISpinWindowView, AdSpinMediator>();
			mediatorMap.Register<IStarterPackView, StarterPackMediator>();
			mediatorMap.Register<ITwitcherHomeView, TwitcherHomeMediator>();
			mediatorMap.Register<ITwitcherContactsView, TwitcherContactsMediator>();
			mediatorMap.Register<ITwitcherProfileView, TwitcherProfileMediator>();
			mediatorMap.Register<ITwitcherNotificationView, TwitcherNotificationMediator>();
			mediatorMap.Register<IFacebookConnectButtonView, FacebookConnectButtonMediator>();
			mediatorMap.Register<ISocialIDConnectButtonView, SocialIDConnectButtonMediator>();
			mediatorMap.Register<IRequestCountView, RequestCountMediator>();
			mediatorMap.Register<IHelpshiftNotificationCounterView, HelpshiftNotificationCounterMediator>();
			mediatorMap.Register<IHighscoreView, HighscoreMediator>();
			mediatorMap.Register<IModalView, ModalMediator>();
			mediatorMap.Register<IComicView, ComicMediator>();
			mediatorMap.Register<IComicContextMenuView, ComicContextMenuMediator>();
			mediatorMap.Register<IAddLivesView, AddLivesMediator>();
			mediatorMap.Register<IPurchaseInProgressView, PurchaseInProgressMediator>();
			mediatorMap.Register<IPurchaseFailedView, PurchaseFailedMediator>();
			mediatorMap.Register<IPurchaseSuccessfulView, PurchaseSuccessfulMediator>();
			mediatorMap.Register<IBackgroundView, BackgroundMediator>();
			mediatorMap.Register<IBackgroundContainerView, BackgroundContainerMediator>();
			mediatorMap.Register<IBoostPurchaseView, BoostPurchaseMediator>();
			mediatorMap.Register<IBoostUnlockedView, BoostUnlockedMediator>();
			mediatorMap.Register<IBoostGiftView, BoostGiftMediator>();
			mediatorMap.Register<IPreGameBoostInfoView, PreGameBoostInfoMediator>();
			mediatorMap.Register<IBoostInfoView, BoostInfoMediator>();
			mediatorMap.Register<IMFSView, MFSMediator>();
			mediatorMap.Register<IMetaMapView, MetaMapMediator>();
			mediatorMap.Register<IMetaMapNotificationBubbleView, MetaMapNotificationBubbleMediator>();
			mediatorMap.Register<ISidebarView, SidebarMediator>();
			mediatorMap.Register<IStoryBookView, StoryBookMediator>();
			mediatorMap.Register<IIdentityConflictView, IdentityConflictMediator>();
			mediatorMap.Register<IDisableStoryView, DisableStoryMediator>();
			mediatorMap.Register<IShutdownWarningView, ShutdownWarningMediator>();
			mediatorMap.Register<IEndOfContentView, EndOfContentMediator>();
			mediatorMap.Register<IWorldTitleView, WorldTitleMediator>();
			mediatorMap.Register<IWorldSpyDroneView, WorldSpyDroneMediator>();
			mediatorMap.Register<IEventInfoView, EventInfoMediator>();
			mediatorMap.Register<IOfferView, OfferMediator>();
			mediatorMap.Register<ICollectionsView, CollectionsMediator>();
			mediatorMap.Register<IClaimCardsView, ClaimCardsMediator>();
			mediatorMap.Register<IClaimRewardsView, ClaimRewardsMediator>();
			mediatorMap.Register<ICardDetailsView, CardDetailsMediator>();
			mediatorMap.Register<IAddCardsView, AddCardsMediator>();
			mediatorMap.Register<IShipSelectorView, ShipSelectorMediator>();
			mediatorMap.Register<IFacebookLoginPopupView, FacebookLoginPopupMediator>();
			mediatorMap.Register<ISendRequestsView, SendRequestsMediator>();
			mediatorMap.Register<IRewardPopupView, RewardPopupMediator>();
			mediatorMap.Register<IDailyBucksClaimView, DailyBucksClaimMediator>();
			mediatorMap.Register<IDailyBucksPopupView, DailyBucksPopupMediator>();
			mediatorMap.Register<IShopView, ShopMediator>();
			mediatorMap.Register<IGameFinishedView, GameFinishedMediator>();
			mediatorMap.Register<IHardModeUnlockedView, HardModeUnlockedMediator>();
			mediatorMap.Register<IAnnouncementView, AnnouncementMediator>();
			mediatorMap.Register<ICreditsView, CreditsMediator>();
			// Closes the timing section opened at the start of Execute; keep new registrations
			// above it so they fall inside the measured span.
			Alsanor.Utils.Timer.MarkEnd();
		}
	}
}
