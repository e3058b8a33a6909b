/*
 * Declares StrangeIoC signal types that parts of the app dispatch and listen to as typed event
 * channels. Each class only fixes the argument types that Dispatch passes on to listeners, and
 * every signal here carries the CustomInject attribute. DelayedExecutionSignal and
 * SetWorldAndLoadAsyncSignal add a shorter Dispatch overload that fills in a fixed last argument
 * and forwards to the base dispatch. Listeners of those signals therefore always receive the full
 * argument list, whichever form the caller used.
 */
using System;
using Alsanor.Monads;
using Alsanor.Utils.Attributes;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    [CustomInject]
    public class CheckToAddLivesSignal : Signal { }

    [CustomInject]
    public class AwakeFromBackgroundSignal : Signal { }

    [CustomInject]
    public class GoToBackgroundSignal : Signal { }

    [CustomInject]
    public class LoadingScreenActivatedSignal : Signal { }

    [CustomInject]
    public class UpdateAppUISignal : Signal {}

    /// <summary>
    /// Carries a ReturnValue&lt;GameUIData&gt; as its only argument. InitBossBattleUISignal and
    /// ShouldShowInterstitialSignal use the same wrapper pattern, and LevelToObjectivesSignal and
    /// GetCollectionViewDataSignal take one as their last argument.
    /// </summary>
    [CustomInject]
    public class InitGameUISignal : Signal<ReturnValue<GameUIData>> {}

    [CustomInject]
    public class InitBossBattleUISignal : Signal<ReturnValue<BossBattleProgress>> {}

    /// <summary>
    /// The payload is a float, the Action to run and a Func&lt;bool&gt;, which the inline note
    /// labels as the condition. The signal holds no logic of its own, so how the three values are
    /// used is up to the listener.
    /// </summary>
    [CustomInject]
    public class DelayedExecutionSignal : Signal<float, Action, Func<bool> /* condition true*/>
    {
        /// <summary>
        /// Static, so one delegate instance is shared by every short-form dispatch; it returns
        /// false on every call.
        /// </summary>
        private static Func<bool> AlwaysConditionTrue = () => { return false; };

        /// <summary>
        /// Shortcut for callers with no condition of their own: it forwards delay and callback with
        /// AlwaysConditionTrue as the third argument. The base three-argument form stays available
        /// for callers that need a real predicate.
        /// </summary>
        new public void Dispatch(float delay, Action callback)
        {
            base.Dispatch(delay, callback, AlwaysConditionTrue);
        }
    }

    [CustomInject]
    public class PaymentServiceStatusChangedSignal : Signal<PaymentService.ProductStatusUpdate> { }

    /// <summary>
    /// Passes a PaymentService.PurchaseResult together with a string.
    /// </summary>
    [CustomInject]
    public class PurchaseFinishedSignal : Signal<PaymentService.PurchaseResult, string>
    {
    }

    [CustomInject]
    public class BuyLivesSignal : Signal<Action> { };

    [CustomInject]
    public class AddLivesTutorialSignal : Signal { };

    [CustomInject]
    public class HandleGiveUpSignal : Signal { }

    /// <summary>
    /// Takes a level, a list of ObjectiveProgress entries and a ReturnValue&lt;string&gt; wrapper
    /// as its third argument.
    /// </summary>
    [CustomInject]
    public class LevelToObjectivesSignal : Signal<ILevel, System.Collections.Generic.IList<ObjectiveProgress>, ReturnValue<string>> { }

    //config and user

    [CustomInject]
    public class SyncConfigSignal : Signal<float, Action> { };

    /// <summary>
    /// Same float-and-Action payload as SyncConfigSignal just above it. Neither signal supplies
    /// defaults, so callers must pass both values.
    /// </summary>
    [CustomInject]
    public class SyncUserSignal : Signal<float, Action> { };

    //tracking
    [CustomInject]
    public class TrackSignal : Signal<TrackingCallId> { };

    [CustomInject]
    public class TrackFunnelSignal : Signal<int, string> { };

    [CustomInject]
    public class GatherAppTrackingDataSignal : Signal<TrackingCall.AppTrackingData> { };

    [CustomInject]
    public class TrackCurrencyTransactionSignal : Signal<TrackCurrencyTransaction.TransactionData> { };

    [CustomInject]
    public class TrackComicSignal : Signal<TrackingCall.ComicTackingData> { };

    [CustomInject]
    public class TrackAdImpressionSignal : Signal<TrackingCall.AdData> { };

    [CustomInject]
    public class TrackPaymentFunnelSignal : Signal<TrackingCall.PaymentFunnelData> { };

    [CustomInject]
    public class TrackCollectionsSignal : Signal<TrackingCall.CollectionsData> { };

    //AlsanorPlatform & Services
    [CustomInject]
    public class SetNotificationsSignal : Signal { };

    [CustomInject]
    public class RedirectToUpdateSiteSignal : Signal { };

    //Level adding
    [CustomInject]
    public class AddNewLevelSignal : Signal<string, int> { };

    [CustomInject]
    public class CloneLevelSignal : Signal<string, int> { };

    //Booster packs
    [CustomInject]
    public class BuyExtraMovesSignal : Signal<bool> { };

    [CustomInject]
    public class BuyExtraHealthSignal : Signal<bool> { };

    [CustomInject]
    public class BuyClimberContinueSignal : Signal<bool> { };

    /// <summary>
    /// The widest purchase payload: a bool, an Action, the BoostType and a BoostConfig.Package,
    /// where the sibling Buy signals above carry the bool alone.
    /// </summary>
    [CustomInject]
    public class BuyBoostsSignal : Signal<bool, Action, BoostType, BoostConfig.Package> { };

    [CustomInject]
    public class BuyBundleSignal : Signal<String> { };

    [CustomInject]
    public class CheckForStarterPackSignal : Signal { };

    [CustomInject]
    public class UnlockBoostsSignal : Signal { };

    //levels & worlds
    [CustomInject]
    public class StartCurrentLevelSignal : Signal { };

    [CustomInject]
    public class SetWorldAndLoadAsyncSignal : Signal<int, SetWorldAndLoadAsync.Context>
    {
        /// <summary>
        /// Always sends Context.None, so listeners cannot tell this call apart from a full dispatch
        /// that passes None explicitly.
        /// </summary>
        new public void Dispatch( int worldIndex )
        {
            base.Dispatch( worldIndex, SetWorldAndLoadAsync.Context.None );
        }
    };

    [CustomInject]
    public class WorldMapLoadedSignal : Signal { };

    [CustomInject]
    public class UpdateAdaptiveDifficultySignal : Signal<LastRoundStatistics.Result> { };

    //UI
    [CustomInject]
    public class OnBackButtonPressedSignal : Signal { }

    //Facebook
    [CustomInject]
    public class SocialIDLoginStatusChangedSignal : Signal<SocialIdentityService.LoginState> { };

    [CustomInject]
    public class ResolveIdentityConflictSignal : Signal<Alsanor.Services.Identity.IdentityConflict> { };

    [CustomInject]
    public class UserDataUpdatedSignal : Signal { };

    [CustomInject]
    public class HandleVideoAdsRewardSignal : Signal<HandleVideoAdsReward.Reward> { };

    [CustomInject]
    public class HandleDiamondSpinRewardSignal : Signal<HandleDiamondSpinReward.Reward> { };

    [CustomInject]
    public class VideoAdsStatusUpdatedSignal : Signal<VideoAdsService.State> { };

    [CustomInject]
    public class ProcessSbsCommandSignal : Signal<string> { };
    
    [CustomInject]
    public class HelpshiftNotificationCountUpdatedSignal : Signal<int> { };

    [CustomInject]
    public class LanguageChangedSignal : Signal { };

    /// <summary>
    /// List is a reference type, so listeners receive the caller's own nested list and can read it
    /// or fill it. The same holds for the two fake-friends signals below.
    /// </summary>
    [CustomInject]
    public class GetAllFriendsProgressSignal : Signal<System.Collections.Generic.List<System.Collections.Generic.List<FriendProgressData>>> { };

    [CustomInject]
    public class GetFakeFriendsProgressSignal : Signal<System.Collections.Generic.List<FriendProgressData>> { };

    [CustomInject]
    public class GetFakeFriendsScoresSignal : Signal<System.Collections.Generic.List<HighscoreItemData>> { };
    
    [CustomInject]
    public class UpdateFakeFriendsProgressSignal : Signal<bool> { };

    [CustomInject]
    public class UnlockTwitchesSignal : Signal { };

    [CustomInject]
    public class ScheduleDailyTwitchSignal : Signal { };

    [CustomInject]
    public class ShouldShowInterstitialSignal : Signal<ReturnValue<ShouldShowInterstitial.Result>> { };

    [CustomInject]
    public class BeginUnlimitedLivesSignal : Signal<int> { };

    /// <summary>
    /// Pairs a BoostType with an int, where BeginUnlimitedLivesSignal above carries only the int.
    /// </summary>
    [CustomInject]
    public class BeginUnlimitedBoostSignal : Signal<BoostType, int> { };

    [CustomInject]
    public class UpdateUnlimitedLivesSignal : Signal { };

    [CustomInject]
    public class CheckUnlimitedBoostSignal : Signal { };

    [CustomInject]
    public class CheckUnlimitedLivesSignal : Signal { };

    [CustomInject]
    public class RestartComicSignal : Signal { };

    [CustomInject]
    public class QuitComicSignal : Signal { };

    [CustomInject]
    public class HandleDeepLinkSignal : Signal { };

    [CustomInject]
    public class HandleCollectiblesOnRoundEndSignal : Signal { };

    [CustomInject]
    public class ClaimCollectionRewardsSignal : Signal<String> { };

    [CustomInject]
    public class AddCardToCollectionSignal : Signal<Collection.Card> { };

    [CustomInject]
    public class ShowCollectionsSignal : Signal { };

    [CustomInject]
    public class GetCollectionViewDataSignal : Signal<Collection, ReturnValue<CollectionViewData>> { };

    [CustomInject]
    public class HandleFacebookLoginSignal : Signal { };

    [CustomInject]
    public class HideFacebookPopupSignal : Signal { };

    /// <summary>
    /// Passes an Action and a bool to listeners.
    /// </summary>
    [CustomInject]
    public class ShowCrosslinkingInterstitialSignal : Signal<Action, bool > { }

    [CustomInject]
    public class FinishRoundSignal : Signal { }

    [CustomInject]
    public class GameFinishedSignal : Signal { }

    [CustomInject]
    public class UnlockHardModeSignal : Signal { }

    [CustomInject]
    public class StartCreditsSignal : Signal { }
}
