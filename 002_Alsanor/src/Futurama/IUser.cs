/*
 * Extends the base user contract with the full player profile: currency, lives and their timers,
 * diamond and ad spins, unlimited boosts, settings and notification flags, rating and Facebook
 * prompts, offers, collections and ship data. Besides plain properties it declares recorders for
 * cascade and move histories, star bookkeeping by world and level index, and three JSON methods:
 * UpdateLocal and ExportLocal, which read and write the local form, and ExportToNetwork, which
 * produces the form sent out.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
    public interface IUser : IUserBase
    {
        int currency { get; set; }
        bool didStartLevel { get; set; }
        int lives { get; set; }
        int nextLifeAt { get; set; }
        int nextAdSpinAt { get; set; }
        int diamondWheelRewardIndex { get; set; }
        int numberOfDiamondSpins { get; set; }
        int numberOfAdSpins { get; set; }
        int diamondJackpotRewardIndex { get; set; }
        int adSpinJackpotRewardIndex { get; set; }
        bool boughtCurrencySuccessful { get; set; }
        bool hasUsedAdSpin { get; set; }
        bool hasUsedCashSpin { get; set; }
        int unlimitedLivesEnd { get; set; }
        /// <summary>
        /// Three dictionaries keyed by BoostType hold per-boost unlimited flags, end times and
        /// previous times; they are settable, so a caller may swap in a whole new dictionary.
        /// </summary>
        Dictionary<BoostType, bool> unlimitedBoostActive { get; set; }
        Dictionary<BoostType, int> unlimitedBoostEndTimes { get; set; }
        Dictionary<BoostType, int> unlimitedBoostPreviousTimes { get; set; }
        int unlimitedLivesLast { get; set; }
        int lastMatchAt { get; set; }
        bool hasReceivedInitialCurrency { get; set; }
        bool hasSound { get; set; }
        bool hasMusic { get; set; }
        bool hasDownloadWIFIOnly { get; set; }
        bool hasLowPowerMode { get; set; }
        bool hasFullLivesNotification { get; set; }
        bool hasReminderNotifications { get; set; }
        bool hasNewLevelsAvailableNotification { get; set; }
        bool hasTwitcherNotifications { get; set; }
        bool isMaxLevelNew { get; set; }
        bool isStarsNew { get; set; }
        string language { get; set; }
        bool hasStoryEnabled { get; set; }
        bool hasSeenShutDownWarningThisSession { get; set; }
        int seenWarningCount { get; set; }
        int seenShutdownCount { get; set; }
        /// <summary>
        /// These history lists are get-only, so the list itself cannot be replaced here;
        /// AddCascadeToHistory and AddMovesToHistory are the declared ways to record entries.
        /// </summary>
        List<int> cascadeHistory { get; }
        List<int> movesHistory { get; }
        string ratedVersion { get; set; }
        int askToRateUsAfterLevel { get; set; }
        bool showRateUsScreen { get; set; }
        int showedFacebookLoginPopupAmount { get; set; }
        int askToFacebookLoginAfterLevel  { get; set; }
        int askForFacebookInviteAfterLevel { get; set; }
        bool recievedFacebookLoginReward { get; set; }
        bool shouldShowPostLevelWindows { get; set; }
        /// <summary>
        /// The nested User types progressMarkers, events, collectionsData and shipData are
        /// get-only, while cardOffers and dailyBucks can be reassigned.
        /// </summary>
        User.ProgressMarkers progressMarkers { get; }
        User.Events events { get; }
        User.CardOffers cardOffers { get; set; }
        Dictionary<string, int> offerHistory { get; }
        string offerBundleId { get; set; }
        string eTag { get; set; }
        int starterPackUnlockTime { get; set; }
        bool hasBoughtStarterPack { get; set; }
        List<string> activatedDeepLinks { get; }
        User.CollectionsData collectionsData { get; }
        User.ShipData shipData { get; }
        List<string> unlockedArtGalleryCharacters { get; set; }
        User.DailyBucks dailyBucks {get;set;}
        bool hardModeActive { get; set; }
        void AddCascadeToHistory(int cascadeAmount);
        void AddMovesToHistory(int moveAmount);
        void ResetProgressData();
        void UpdateLocal(JSONNode data);
        JSONNode ExportLocal();
        JSONNode ExportToNetwork();
        /// <summary>
        /// Stars are addressed by world and level index; SetStars returns a bool, as SetScore on
        /// IUserBase does.
        /// </summary>
        bool SetStars(int worldIndex, int levelIndex, int stars);
        int GetStars(int worldIndex, int levelIndex);
        /// <summary>
        /// GetStarsForWorld returns a list for one world, while the total and max methods return
        /// single counts for it.
        /// </summary>
        List<int> GetStarsForWorld(int index);
        int GetTotalStarsForWorld(int worldIndex);
        int GetMaxStarsForWorld(int worldIndex);
        bool HasMasteredWorld(int worldIndex);
        BoostData GetBoostData(BoostType boostType);
        
        /// <summary>
        /// Crash tracking is declared as a pair: AddCrashHistoryEntry takes one boolean per call
        /// and HasCrashedRecently answers a yes or no question.
        /// </summary>
        bool HasCrashedRecently();

        void AddCrashHistoryEntry(bool hasCrashed);

        /// <summary>
        /// Unlimited lives appear both as raw fields, unlimitedLivesEnd and unlimitedLivesLast, and
        /// through these two query methods.
        /// </summary>
        int GetUnlimitedLivesTimeRemaining();
        
        bool IsUnlimitedLivesActive();
    }
}
