/*
 * Maps each application signal to the command that runs when it is dispatched, covering session
 * start, lives, syncing, tracking, purchases, level flow, collections and end of game. Execute
 * must run before any of these signals is dispatched, because commands such as HandleMatchEnd or
 * FinishRound are reached only through these bindings. Most bindings are pooled, so one command
 * instance is reused across dispatches; the few without Pooled get a fresh instance on every
 * dispatch. The whole block sits inside a named timing mark.
 */
using strange.extensions.command.impl;
using Alsanor.Strange.Mediators;
using Alsanor.Utils;


namespace Alsanor.Futurama
{
	/// <summary>
	/// Runs as a StrangeIoC command, so the framework supplies commandBinder before Execute is
	/// called.
	/// </summary>
	public class BindAppCommands : Command
	{
		public override void Execute()
		{
			// Opens a named mark that MarkEnd closes at the bottom; a binding added here must stay
			// between the two to fall inside it.
			Alsanor.Utils.Timer.Mark("BindAppCommands");


			//App
			commandBinder.Bind<InitSessionSignal>().To<InitSession>().Pooled();

			commandBinder.Bind<SlowUpdateSignal>().To<OnSlowUpdate>().Pooled();
			commandBinder.Bind<AwakeFromBackgroundSignal>().To<AwakeFromBackground>().Pooled();

			commandBinder.Bind<LoadingScreenActivatedSignal>().To<LoadingScreenActivated>().Pooled();

			//Lives
			commandBinder.Bind<CheckToAddLivesSignal>().To<CheckToAddLives>().Pooled();
			commandBinder.Bind<AddLivesTutorialSignal>().To<AddLivesTutorial>().Pooled();
			commandBinder.Bind<HandleVideoAdsRewardSignal>().To<HandleVideoAdsReward>().Pooled();
			commandBinder.Bind<HandleDiamondSpinRewardSignal>().To<HandleDiamondSpinReward>().Pooled();

			//Unlimited Lives
			commandBinder.Bind<BeginUnlimitedLivesSignal>().To<BeginUnlimitedLives>().Pooled();
			commandBinder.Bind<BeginUnlimitedBoostSignal>().To<BeginUnlimitedBoost>().Pooled();
			commandBinder.Bind<UpdateUnlimitedLivesSignal>().To<UpdateUnlimitedLives>().Pooled();
			commandBinder.Bind<CheckUnlimitedBoostSignal>().To<CheckUnlimitedBoost>().Pooled();
			commandBinder.Bind<CheckUnlimitedLivesSignal>().To<CheckUnlimitedLives>().Pooled();

			//Sync
			commandBinder.Bind<SyncUserSignal>().To<SyncUser>();
			// SyncUser above and SyncConfig here have no Pooled call, so each dispatch builds a
			// new command instance instead of reusing one.
			commandBinder.Bind<SyncConfigSignal>().To<SyncConfig>();

			commandBinder.Bind<SaveUserSignal>().To<SaveUser>().Pooled();
			commandBinder.Bind<RefreshUserSignal>().To<RefreshUser>().Pooled();
			commandBinder.Bind<RefreshFromConfigSignal>().To<RefreshFromConfig>().Pooled();
			commandBinder.Bind<ResolveIdentityConflictSignal>().To<ResolveIdentityConflict>().Pooled();

			commandBinder.Bind<InitManagedViewsSignal>().To<InitManagedViews>().Pooled();

			commandBinder.Bind<ManagedViewEventSignal>().To<HandleManagedViewEvent>().Pooled();
			// MediateView and DelayedExecution below are also unpooled; a pooled instance is
			// shared between dispatches, so any command switched to pooling must not carry field
			// state from one run to the next.
			commandBinder.Bind<MediateViewSignal>().To<MediateView>();

			commandBinder.Bind<DelayedExecutionSignal>().To<DelayedExecution>();
			commandBinder.Bind<RestartLevelSignal>().To<RestartLevel>().Pooled();
			commandBinder.Bind<AdvanceToNextLevelSignal>().To<AdvanceToNextLevel>().Pooled();

			commandBinder.Bind<HandleGiveUpSignal>().To<HandleGiveUp>().Pooled();
			// HandleMatchEnd receives its result and score by injection from this signal's
			// arguments and is unpooled, like UpdateAdaptiveDifficulty below; HandleGiveUp reaches
			// it by dispatching this signal with a lost result.
			commandBinder.Bind<HandleMatchEndSignal>().To<HandleMatchEnd>();
			commandBinder.Bind<UpdateAdaptiveDifficultySignal>().To<UpdateAdaptiveDifficulty>();

			commandBinder.Bind<LevelToObjectivesSignal>().To<LevelToObjectives>().Pooled();

			// HandleMatchEnd dispatches TrackSignal and TrackFunnelSignal at the end of every
			// round.
			commandBinder.Bind<TrackSignal>().To<Track>().Pooled();
			commandBinder.Bind<TrackFunnelSignal>().To<TrackFunnel>().Pooled();
			commandBinder.Bind<TrackComicSignal>().To<TrackComic>().Pooled();
			commandBinder.Bind<TrackAdImpressionSignal>().To<TrackAdImpression>().Pooled();
			commandBinder.Bind<TrackPaymentFunnelSignal>().To<TrackPaymentFunnel>().Pooled();
			commandBinder.Bind<TrackCollectionsSignal>().To<TrackCollections>().Pooled();
			commandBinder.Bind<TrackCurrencyTransactionSignal>().To<TrackCurrencyTransaction>().Pooled();
			commandBinder.Bind<GatherAppTrackingDataSignal>().To<GatherAppTrackingData>().Pooled();

			commandBinder.Bind<SetNotificationsSignal>().To<SetNotifications>().Pooled();
			commandBinder.Bind<RedirectToUpdateSiteSignal>().To<RedirectToUpdateSite>().Pooled();

			//Purchase
			commandBinder.Bind<PurchaseFinishedSignal>().To<HandlePurchaseFinished>().Pooled();
			commandBinder.Bind<BuyLivesSignal>().To<BuyLives>().Pooled();
			commandBinder.Bind<BuyExtraMovesSignal>().To<BuyExtraMoves>().Pooled();
			commandBinder.Bind<BuyExtraHealthSignal>().To<BuyExtraHealth>().Pooled();
			commandBinder.Bind<BuyClimberContinueSignal>().To<BuyClimberContinue>().Pooled();
			commandBinder.Bind<BuyBoostsSignal>().To<BuyBoosts>().Pooled();
			commandBinder.Bind<BuyBundleSignal>().To<BuyBundle>().Pooled();
			commandBinder.Bind<BuyCardSignal>().To<BuyCard>().Pooled();
			commandBinder.Bind<BuyCardPackSignal>().To<BuyCardPack>().Pooled();
			commandBinder.Bind<CheckForStarterPackSignal>().To<CheckForStarterPack>().Pooled();
			commandBinder.Bind<UnlockBoostsSignal>().To<UnlockBoosts>().Pooled();

			//Level
			commandBinder.Bind<SetWorldAndLoadAsyncSignal>().To<SetWorldAndLoadAsync>().Pooled();

			commandBinder.Bind<StartLevelSignal>().To<StartLevel>().Pooled();
			// The signal and command names differ here (Asset vs Assets); GetContentMissing
			// dispatches this signal with a world index and a ReturnValue<bool> to learn whether
			// that world's assets are present.
			commandBinder.Bind<CheckWorldAssetAvailableSignal>().To<CheckWorldAssetsAvailable>().Pooled();
			commandBinder.Bind<GetContentMissingSignal>().To<GetContentMissing>().Pooled();
			commandBinder.Bind<ShouldShowContentMissingSignal>().To<ShouldShowContentMissing>().Pooled();
			commandBinder.Bind<GetAdSpinStatusSignal>().To<GetAdSpinStatus>().Pooled();

			commandBinder.Bind<UpdateEventsSignal>().To<UpdateEvents>().Pooled();

			commandBinder.Bind<UpdateCardOffersSignal>().To<UpdateCardOffers>().Pooled();
			commandBinder.Bind<UpdateCollectionTimerSignal>().To<UpdateCollectionTimer>().Pooled();
			commandBinder.Bind<UpdateOffersSignal>().To<UpdateOffers>().Pooled();

			// Bound under its existing spelling, so renaming the signal or the command means
			// changing this line and every injection site together.
			commandBinder.Bind<HanldePostMatchModalAndComicSignal>().To<HanldePostMatchModalAndComic>().Pooled();
			// HanldePostMatchModalAndComic dispatches FinishRoundSignal once any level-won modal
			// or comic is done, or at once when there is neither.
			commandBinder.Bind<FinishRoundSignal>().To<FinishRound>().Pooled();


			commandBinder.Bind<InitFirstSessionSignal>().To<InitFirstSession>().Pooled();
			commandBinder.Bind<ProcessSbsCommandSignal>().To<ProcessSbsCommand>().Pooled();

			// The friend-progress signal is bound to GetAllFriendProgressData, whose name does not
			// mirror the signal's.
			commandBinder.Bind<GetAllFriendsProgressSignal>().To<GetAllFriendProgressData>().Pooled();
			commandBinder.Bind<GetFakeFriendsProgressSignal>().To<GetFakeFriendsProgressData>().Pooled();
			commandBinder.Bind<GetFakeFriendsScoresSignal>().To<GetFakeFriendsScores>().Pooled();
			commandBinder.Bind<UpdateFakeFriendsProgressSignal>().To<UpdateFakeFriendsProgress>().Pooled();

			commandBinder.Bind<UnlockTwitchesSignal>().To<UnlockTwitches>().Pooled();
			commandBinder.Bind<ScheduleDailyTwitchSignal>().To<ScheduleDailyTwitch>().Pooled();
			commandBinder.Bind<ShouldShowInterstitialSignal>().To<ShouldShowInterstitial>().Pooled();
			commandBinder.Bind<ShowCrosslinkingInterstitialSignal>().To<ShowCrosslinkingInterstitial>().Pooled();
			commandBinder.Bind<HandleDeepLinkSignal>().To<HandleDeepLink>().Pooled();
			commandBinder.Bind<HandleCollectiblesOnRoundEndSignal>().To<HandleCollectiblesOnRoundEnd>().Pooled();
			commandBinder.Bind<ClaimCollectionRewardsSignal>().To<ClaimCollectionRewards>().Pooled();
			commandBinder.Bind<AddCardToCollectionSignal>().To<AddCardToCollection>().Pooled();
			commandBinder.Bind<ShowCollectionsSignal>().To<ShowCollections>().Pooled();
			commandBinder.Bind<GetCollectionViewDataSignal>().To<GetCollectionViewData>().Pooled();
			commandBinder.Bind<HandleFacebookLoginSignal>().To<HandleFacebookLogin>().Pooled();

			// GameFinished chooses between the game-finished screen, the hard-mode-unlocked screen
			// and a world-map reset.
			commandBinder.Bind<GameFinishedSignal>().To<GameFinished>().Pooled();
			commandBinder.Bind<UnlockHardModeSignal>().To<UnlockHardMode>().Pooled();


			// Closes the timing mark opened at the top of Execute.
			Alsanor.Utils.Timer.MarkEnd();
		}
	}
}
