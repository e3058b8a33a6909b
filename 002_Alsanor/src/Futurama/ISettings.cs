using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Remote game settings; as an IUpdateable, every value may change when new config arrives.
    /// </summary>
    public interface ISettings : IUpdateable
    {
        /// <summary>
        /// holds all display related settings
        /// </summary>
        Settings.View view { get; }

        /// <summary>
        /// holds all Settings for the adaptive difficulty system
        /// </summary>
        Settings.AdaptiveDifficulty adaptiveDifficulty { get; }

        /// <summary>
        /// holds all Settings for the SmartRefill
        /// </summary>
        Settings.SmartRefill smartRefill { get; }

        /// <summary>
        /// gets release dates for features
        /// </summary>
        Settings.ReleaseDates releaseDates { get; }

        /// <summary>
        /// holds all settings related to the progressive score
        /// </summary>
        Settings.Progressive progressive { get; }

        /// <summary>
        /// holds all settings related to AB tests
        /// </summary>
        Settings.ABTests abTests { get; }

        /// <summary>
        /// holds all settings related to the twitcher
        /// </summary>
        Settings.Twitcher twitcher { get; }

        /// <summary>
        /// holds all settings related to adSpin
        /// </summary>
        Settings.AdSpin adSpin { get; }

        /// <summary>
        /// holds all diamond wheel settings
        /// </summary>
        Settings.DiamondWheel diamondWheel { get; }

        /// <summary>
        /// holds all epilogue art gallery related settings
        /// </summary>
        Settings.EpilogueArtGallery epilogueArtGallery { get; }

        /// <summary>
        /// holds all settings concerning buyer tutorials (i.e. when it is shown)
        /// </summary>
        Settings.BuyerTutorials buyerTutorials { get; }

        /// <summary>
        /// holds setting related to deep linking from the invitation mail 
        /// </summary>
        Settings.DeepLinks deepLinks { get; }

        /// <summary>
        /// holds setting about Fb login
        /// </summary>
        Settings.FacebookLogin facebookLogin { get; }

        /// <summary>
        /// holds setting about Fb invite flow
        /// </summary>
        Settings.FacebookInvite facebookInvite { get; }

        DateTime alternateMusicStartDate { get; }

        /// <summary>
        /// Minimum run lengths for a plain combo and for each special piece; the round takes them
        /// over through SetSpecialLength.
        /// </summary>
        int comboMinLength { get; }
        int comboBulletLength { get; }
        int comboBombLength { get; }
        int comboRainbowLength { get; }

        /// <summary>
        /// Base score per cleared item type, used by the score rules.
        /// </summary>
        int scoreComboItem { get; }
        int scoreItem { get; }
        int scoreBullet { get; }
        int scoreBomb { get; }
        int scoreRainbow { get; }
        int scoreObstacleLayer { get; }
        int scoreObjectiveLayer { get; }
        /// <summary>
        /// Extra factor applied to ultra combos.
        /// </summary>
        float scoreUltraModifier { get; }

        /// <summary>
        /// Multiplier applied to moves placed during last hurrah.
        /// </summary>
        float lastHurrahPlacingScoreMultiplier { get; }
        /// <summary>
        /// Scoring multiplier of fireworks compared to normal lht blockers
        /// </summary>
        float lastHurrahFireworkScoreMultiplier { get; }

        /// <summary>
        /// Score per companion charge, passed on to IScore.ScoreCompanionCharge.
        /// </summary>
        int companionChargeScore { get; }

        // rule
        float completionPercentageAlmost { get; set; } //!< completion fraction
        /// <summary>
        /// Charge the companion boost starts with.
        /// </summary>
        int companionBaseCharge { get; set; } //!< base charge for companion boost

        /// <summary>
        /// the super drone is not cancelable after this progress has been reached
        /// </summary>
        Progress companionNotCancelableUntil { get; set; }

        //Shutdown warning
        bool showWarningForShutdown { get; set; } //!< can be used to disable the shutdown warning
        /// <summary>
        /// When true, purchases are blocked while a backup server is in use.
        /// </summary>
        bool disablePayments { get; set; } //!< can be used to disable payments for backup server
        /// <summary>
        /// Together with showWarningMinLevel this limits how often and from which level the
        /// shutdown warning appears.
        /// </summary>
        int showWarningCount { get; set; } //!< number of times we show the warning
        int showWarningMinLevel { get; set; } //!< at which level we start showing the warning
        /// <summary>
        /// Shown in the shutdown warning text.
        /// </summary>
        DateTime shutdownDate { get; set; }  //!< date when the servers will shutdown

        int companionReminderArrowMovesAmount { get; set; } //!< amount of moves at which we remind the player to play with the profesor

        //CorssFrame
        string urlAppStore { get; set; }
        string urlPlayStore { get; set; }

        /// <summary>
        /// Links for each platform; the client picks one by the platform it runs on.
        /// </summary>
        string urlHockeyIOS { get; set; }
        string urlHockeyAndroid { get; set; }

        //this will decide wether we warn about final move or not depending on number of final moves
        int movesLeftWarning { get; set; }

        /// <summary>
        /// Rate-us is shown only after this level and after minimumRoundsToShowRateUs rounds in the
        /// session.
        /// </summary>
        int showRateUsAfterLevel { get; set; }
        int minimumRoundsToShowRateUs { get; set; }
        string rateUsURL { get; set; }

        /// <summary>
        /// Levels to wait before showing rate-us again after remind-later.
        /// </summary>
        int rateUsReminderAfterNumberOfLevels { get; set; }
        /// <summary>
        /// Read only; a count of crash-free sessions is required before rate-us is offered.
        /// </summary>
        int crashFreeSessionsNeededForRateUs { get; }

        int bombExplosions { get; set; }
        bool bombDestroysAllLayers { get; set; }

        /// <summary>
        /// Seconds to block repeated life and social requests; lives and social have separate
        /// timers.
        /// </summary>
        int requestBlockDurationLives { get; set; }
        int requestBlockDurationSocial { get; set; }
        int boostSpeedupTime { get; set; }

        /// <summary>
        /// One life refills after this many seconds, up to maxLives.
        /// </summary>
        int livesRefillTimeSeconds { get; set; }
        int maxLives { get; set; }

        /// <summary>
        /// Weights for scoring board states by matchable and swappable items.
        /// </summary>
        float acsWeightMatchable { get; set; }
        float acsWeightSwappable { get; set; }

        int snakeMaxSteps { get; set; }

        bool showBoostUnlockedPopup { get; set; }

        int hailstormHitCount { get; set; }
        int superDroneDeliveryBoostAmount { get; set; }
        float bossMoveDelay { get; set; }

        /// <summary>
        /// Attack strength of each drone kind and of colour combos against bosses.
        /// </summary>
        int normalDronesAttackValue { get; set; }
        int attackDronesAttackValue { get; set; }
        int colorComboAttackValue { get; set; }

        /// <summary>
        /// Number of cascades needed before a cascade message is shown.
        /// </summary>
        int cascadeMessageThreshold { get; set; }
        /// <summary>
        /// Progress at which the player is first asked to log in with a social identity.
        /// </summary>
        Progress socialIdentityPrompt { get; set; }

        float readerThreshold { get; set; }

        float toolTipAutoHideDelay { get; }
        int probabilityForCharacterCelebrationOnCascade { get; }

        /// <summary>
        /// Devices on which video ads are not offered.
        /// </summary>
        List<string> videoAdsDeviceBlacklist { get; }

        // ADS
        Progress interstitialsStartingWorldLevel { get; }
        int delayBetweenInterstitialsMinutes { get; }

        // NOTIFICATIONS
        float noNotificationFromHour { get; }
        float noNotificationToHour { get; }

        // NIBBLONIAN REVIVE
        int maxNibblonianCount { get; }

        // READER DETECTION
        Settings.ReaderDetection readerDetection { get; }

        // SHOTGUN
        float shotgunBulletProbability { get; }

        // BOOSTER CONVERTER
        int converterBulletWeight { get; }
        int converterBombWeight { get; }
        int converterRainbowWeight { get; }

        // Can be used to hide the "unlimited lives" prompt from extra move screens
        bool starterPackOnExtraMovesScreen { get; }

        float startScreenCollectionShowDuration { get; }

        // Stuff for A/B test: Crosslinking with different player colors
        bool enableCrosslinking { get; }
        /// <summary>
        /// Players are split for the crosslinking test by this divider.
        /// </summary>
        int crosslinkingABTestDivider { get; }
        int dailyBucksPopupLevel { get; }

        int vendingMachineCharges { get; }

        /// <summary>
        /// Objective item types that are filled in automatically.
        /// </summary>
        List<ItemTypeId> autoFillObjectiveTypes { get; }

        /// <summary>
        /// Score targets in hard mode are scaled by this factor.
        /// </summary>
        float hardModeScoreFactor { get; }

        /// <summary>
        /// Time each credits page is shown.
        /// </summary>
        float creditsPageTime { get; }
    }
}
