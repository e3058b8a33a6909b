/*
 * Holds the game's tunable settings: hard-coded defaults set in the constructors, then overwritten
 * from JSON nodes by the Update methods. Settings.Update reads the top-level keys and calls Update
 * on its Progress fields and on the two Facebook sections. Most nested section classes have their
 * own Update for their part of the configuration. PostConstruct must run before anything reads
 * release dates, because it hands the injected world config and time service to ReleaseDates.
 * Several sections also provide lookups that pick an entry by level, by average attempts, or by
 * weighted random draw.
 */
using System;
using Alsanor.Foundation.Json;
using Alsanor.Lambda;
using Alsanor.Futurama;
using System.Globalization;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class Settings: IUpdateable, ISettings
	{
		/// <summary>
		/// Passed to ParseExact by ParseDateTime. Single M, d, H and m accept one- or two-digit
		/// fields, and K reads the "Z" that ParseDateTime appends, marking the value as UTC.
		/// </summary>
		public const string DATE_TIME_FORMAT_STRING = "yyyy/M/d H:mK";

		/// <summary>
		/// Builds every section object up front so later Update calls and readers never meet a null
		/// section. It also assigns defaults, which stay in force for any field whose Update call
		/// passes its current value as the fallback.
		/// </summary>
		public Settings()
		{
			//SIMPLE PROPERTIES
			view = new View();
			adaptiveDifficulty = new AdaptiveDifficulty();
			smartRefill = new SmartRefill();
			releaseDates = new ReleaseDates();
			progressive = new Progressive();
			abTests = new ABTests();
			twitcher = new Twitcher();
			adSpin = new AdSpin();
			diamondWheel = new DiamondWheel();
			epilogueArtGallery = new EpilogueArtGallery();
			buyerTutorials = new BuyerTutorials();
			deepLinks = new DeepLinks();
			facebookLogin = new FacebookLogin();
			facebookInvite = new FacebookInvite();


			//DIRECT ASSIGNMENTS
			comboMinLength = 4;
			// The combo thresholds rise by one per special: 4 for the minimum, then 5, 6 and 7 for
			// bullet, bomb and rainbow.
			comboBulletLength = 5;
			comboBombLength = 6;
			comboRainbowLength = 7;
			scoreComboItem = 20;
			scoreItem = 50;
            scoreBullet = 1000;
			scoreBomb = 1500;
			scoreRainbow = 2000;
			scoreObstacleLayer = 50;
			scoreObjectiveLayer = 2500;
			scoreUltraModifier = 1.5f;
			lastHurrahPlacingScoreMultiplier = 1f;
			lastHurrahFireworkScoreMultiplier = 1f;
			companionChargeScore = 10000;
			completionPercentageAlmost = 0.9f;
			companionBaseCharge = 10;
			// Progress objects are created here because Update calls Update on them in place
			// rather than replacing them. A null field here would fail on the first Update.
			companionNotCancelableUntil = new Progress
			{
				world = 0,
				level = 0
			};
			companionReminderArrowMovesAmount = 2;

			urlAppStore = string.Empty;
			urlPlayStore = string.Empty;
			urlHockeyIOS = string.Empty;
			urlHockeyAndroid = string.Empty;
			movesLeftWarning = 5;
			showRateUsAfterLevel = 14;
			rateUsURL = string.Empty;
			minimumRoundsToShowRateUs = 3;
			rateUsReminderAfterNumberOfLevels = 15;
			crashFreeSessionsNeededForRateUs = 3;

			bombExplosions = 1;
			bombDestroysAllLayers = true;
			// These two durations are whole seconds: 14400 is 4 hours and 82800 is 23 hours.
			requestBlockDurationLives = 14400;
			requestBlockDurationSocial = 82800;
			boostSpeedupTime = 3600;

			// 600 seconds is 10 minutes per refill, with a cap of 5 lives.
			livesRefillTimeSeconds = 600;
			maxLives = 5;
			acsWeightMatchable = 0.5f;
			acsWeightSwappable = 0.5f;
			snakeMaxSteps = 9;
			showBoostUnlockedPopup = false;
			hailstormHitCount = 6;

			superDroneDeliveryBoostAmount = 3;

			bossMoveDelay = 0f;
			normalDronesAttackValue = 1;
			attackDronesAttackValue = 10;
			colorComboAttackValue = 50;

			cascadeMessageThreshold = 3;
			// Updated in place by Settings.Update with itself as the fallback, so these values
			// survive when the node is absent.
			socialIdentityPrompt = new Progress
			{
				world = 2,
				level = 0
			};

			readerThreshold = 0.8f;
			toolTipAutoHideDelay = 5f;

			probabilityForCharacterCelebrationOnCascade = 50;

			// Created empty here and refilled by Update, which clears it first. Callers holding
			// this reference see the new contents rather than a new list.
			videoAdsDeviceBlacklist = new System.Collections.Generic.List<string>();

			interstitialsStartingWorldLevel = new Progress
			{
				world = 3,
				level = 1
			};
			delayBetweenInterstitialsMinutes = 30;

			// The quiet window runs from hour 0 to hour 6. The fields are floats, so fractional
			// hours are representable.
			noNotificationFromHour = 0;
			noNotificationToHour = 6;
			
			maxNibblonianCount = 3;

			shotgunBulletProbability = 0.65f;

			// The three fields set here act as fallbacks when Update reads the readerDetection
			// node. startLevel is left at 0.
			readerDetection = new ReaderDetection
			{
				tapCount = 3,
				tapDelayThreshold = 0.5f,
				minLevel = 5
			};

			converterBulletWeight = 10;
			converterBombWeight = 10;
			converterRainbowWeight = 20;

			starterPackOnExtraMovesScreen = false;
			startScreenCollectionShowDuration = 2.0f;
			enableCrosslinking = false;
			crosslinkingABTestDivider = 10;
			dailyBucksPopupLevel = 18;

			vendingMachineCharges = 3;

			// Replaced wholesale by Update with whatever GetArrayAsList returns, so these three
			// types apply only until the first Update.
			autoFillObjectiveTypes = new System.Collections.Generic.List<ItemTypeId>
			{ ItemTypeId.Caged, ItemTypeId.Marmalade, ItemTypeId.Layered };

			hardModeScoreFactor = 2.2f;

            creditsPageTime = 1.0f;
		}

		[Inject]
		public IWorldConfig worldConfig { get; set; }
	 
		[Inject]
		public ITimeService timeService { get; set; }
		
		/// <summary>
		/// Runs after the [Inject] properties are filled. ReleaseDates is a plain nested object and
		/// is not injected itself, so this copies the services onto it. Without this step,
		/// endOfContent and HasReleaseDatePassed would dereference null services.
		/// </summary>
		[PostConstruct]
		public void PostConstruct()
		{
			releaseDates.worldConfig = worldConfig;
			releaseDates.timeService = timeService;
		}
		
		public View view { get; private set; }
		public AdaptiveDifficulty adaptiveDifficulty { get; private set; }
		public SmartRefill smartRefill { get; private set; }
		public ReleaseDates releaseDates { get; private set; }
		public Progressive progressive { get; private set; }
		public ABTests abTests { get; private set; }
		public Twitcher twitcher { get; private set; }
		public AdSpin adSpin { get; private set; }
		public DiamondWheel diamondWheel { get; private set; }
		public EpilogueArtGallery epilogueArtGallery { get; set; }
		public BuyerTutorials buyerTutorials { get; private set; }
		public DeepLinks deepLinks { get; private set; }
		public FacebookLogin facebookLogin { get; private set; }
		public FacebookInvite facebookInvite { get; private set; }
		
		public System.DateTime alternateMusicStartDate { get; private set; }
		
		public int comboMinLength { get; set; }
		public int comboBulletLength { get; set; }
		public int comboBombLength { get; set; }
		public int comboRainbowLength { get; set; }
		
		public int scoreComboItem{ get; set; }
		public int scoreItem { get; set; }
        public int scoreBullet { get; set; }
        public int scoreBomb { get; set; }
        public int scoreRainbow { get; set; }
		public int scoreObstacleLayer { get; set; }
		public int scoreObjectiveLayer { get; set; }
		public float scoreUltraModifier { get; set; }
		public float lastHurrahPlacingScoreMultiplier { get; private set; }
		public float lastHurrahFireworkScoreMultiplier { get; private set; }

		public int companionChargeScore{ get; private set; }
		
		public float completionPercentageAlmost { get; set; }

		public int companionBaseCharge { get; set; }
		public Progress companionNotCancelableUntil { get; set; }

		public bool showWarningForShutdown { get; set; }
		public bool disablePayments { get; set; }
		public int showWarningCount { get; set; }
		public int showWarningMinLevel { get; set; }
		public DateTime shutdownDate { get; set; }

		public int companionReminderArrowMovesAmount { get; set; }
		
		public string urlAppStore { get; set; }
		public string urlPlayStore { get; set; }
		public string urlHockeyIOS { get; set; }
		public string urlHockeyAndroid { get; set; }
		public string rateUsURL { get; set; }
		
		public int movesLeftWarning { get; set; }
		public int showRateUsAfterLevel { get; set; }
		public int minimumRoundsToShowRateUs { get; set; }
		public int rateUsReminderAfterNumberOfLevels { get; set; }
		public int crashFreeSessionsNeededForRateUs { get; private set; }
		
		public int bombExplosions { get; set; }
		public bool bombDestroysAllLayers { get; set; }
		public int requestBlockDurationLives { get; set; }
		public int requestBlockDurationSocial { get; set; }
		public int boostSpeedupTime { get; set; }

		public int livesRefillTimeSeconds { get; set; }
		public int maxLives { get; set; }
		public float acsWeightMatchable { get; set; }
		public float acsWeightSwappable { get; set; }
		public int snakeMaxSteps { get; set; }
		public bool showBoostUnlockedPopup { get; set; }
		public int hailstormHitCount { get; set; }

		public int superDroneDeliveryBoostAmount { get; set; }

		public float bossMoveDelay { get; set; }
		public int normalDronesAttackValue { get; set; }
		public int attackDronesAttackValue { get; set; }
		public int colorComboAttackValue { get; set; }

		public int cascadeMessageThreshold { get; set; }

		public Progress socialIdentityPrompt { get; set; }

		public float readerThreshold { get; set; }

		public float toolTipAutoHideDelay { get; private set; }

		public int probabilityForCharacterCelebrationOnCascade { get; private set; }

		public System.Collections.Generic.List<string> videoAdsDeviceBlacklist { get; private set; }

		public Progress interstitialsStartingWorldLevel { get; private set; }
		public int delayBetweenInterstitialsMinutes { get; private set; }

		public float noNotificationFromHour{ get; private set; }
		public float noNotificationToHour{ get; private set; }

		public int maxNibblonianCount { get; private set; }

		public float shotgunBulletProbability { get; private set; }
		public ReaderDetection readerDetection { get; private set; }

		public int converterBulletWeight { get; private set; }
		public int converterBombWeight { get; private set; }
		public int converterRainbowWeight { get; private set; }

		public bool starterPackOnExtraMovesScreen { get; private set; }
		public float startScreenCollectionShowDuration { get; private set; }
		public bool enableCrosslinking { get; private set; }
		public int crosslinkingABTestDivider { get; private set; }
		public int dailyBucksPopupLevel { get; private set; }
		public int vendingMachineCharges { get; private set; }

		public System.Collections.Generic.List<ItemTypeId> autoFillObjectiveTypes{ get; private set; }

		public float hardModeScoreFactor{ get; private set; }

        public float creditsPageTime { get; private set; }

		/// <summary>
		/// Overwrites the top-level settings from one JSON object. Keys read with a literal 0, null
		/// or false fallback are reset when absent, while keys read with the field's current value
		/// keep the constructor default or the previous update. Scores are read from a nested
		/// "scores" object and store URLs from a nested "urls" object.
		/// </summary>
		public void Update(JSONNode data)
		{
			// ParseDateTime appends "Z" and parses with the fixed format, so the string must match
			// year/month/day hour:minute.
			alternateMusicStartDate = ParseDateTime(data.GetString("alternateMusicStartDate", null));
			comboMinLength = data.GetInt("comboMinLength", 0);
			comboBulletLength = data.GetInt("comboBulletLength", 0);
			comboBombLength = data.GetInt("comboBombLength", 0);
			comboRainbowLength = data.GetInt("comboRainbowLength", 0);
			// Every score field and companionChargeScore are read from this sub-node, not from the
			// root.
			JSONNode scoreJSON = data.GetNode("scores", null);
			scoreComboItem = scoreJSON.GetInt("scoreComboItem", 0);
			scoreItem = scoreJSON.GetInt("scoreItem", 0);
			scoreBullet = scoreJSON.GetInt("scoreBullet", 0);
			scoreBomb = scoreJSON.GetInt("scoreBomb", 0);
			scoreRainbow = scoreJSON.GetInt("scoreRainbow", 0);
			scoreObstacleLayer = scoreJSON.GetInt("scoreObstacleLayer", 0);
			scoreObjectiveLayer = scoreJSON.GetInt("scoreObjectiveLayer", 0);
			scoreUltraModifier = scoreJSON.GetFloat("scoreUltraModifier", 0);
			lastHurrahPlacingScoreMultiplier = scoreJSON.GetFloat("lastHurrahPlacingScoreMultiplier", 0);
			lastHurrahFireworkScoreMultiplier = scoreJSON.GetFloat("lastHurrahFireworkScoreMultiplier", 0);

			companionChargeScore = scoreJSON.GetInt("companionChargeScore", 0);
			completionPercentageAlmost = data.GetFloat("completionPercentageAlmost", 0.0f);

			companionBaseCharge = data.GetInt("companionBaseCharge", 0);
			// companionNotCancelableUntil is passed only the node, while socialIdentityPrompt and
			// interstitialsStartingWorldLevel also pass themselves as a second argument.
			companionNotCancelableUntil.Update(data.GetNode("companionNotCancelableUntil", null));

			companionReminderArrowMovesAmount = data.GetInt("companionReminderArrowMovesAmount", 0);

			JSONNode urlJSON = data.GetNode("urls", null);
			urlAppStore = urlJSON.GetString("urlAppStore", null);
			urlPlayStore = urlJSON.GetString("urlPlayStore", null);
			urlHockeyIOS = urlJSON.GetString("urlHockeyIOS", null);
			urlHockeyAndroid = urlJSON.GetString("urlHockeyAndroid", null);
			// rateUsURL is filled from the "rateUsURLAndroid" key inside "urls".
			rateUsURL = urlJSON.GetString("rateUsURLAndroid", null);

			movesLeftWarning = data.GetInt("movesLeftWarning", 0);
			// The rate-us settings pass their current value as the fallback, so the constructor's
			// 14, 3, 15 and 3 remain when the keys are absent.
			showRateUsAfterLevel = data.GetInt("showRateUsAfterLevel", showRateUsAfterLevel);
			minimumRoundsToShowRateUs = data.GetInt("minimumRoundsToShowRateUs", minimumRoundsToShowRateUs);
			rateUsReminderAfterNumberOfLevels = data.GetInt("rateUsReminderAfterNumberOfLevels", rateUsReminderAfterNumberOfLevels);
			crashFreeSessionsNeededForRateUs = data.GetInt("crashFreeSessionsNeededForRateUs", crashFreeSessionsNeededForRateUs);

			bombExplosions = data.GetInt("bombExplosions", 0);
			bombDestroysAllLayers = data.GetBoolean("bombDestroysAllLayers", false);
			showWarningForShutdown = data.GetBoolean("showWarningForShutdown", false);
			disablePayments = data.GetBoolean("disablePayments", false);
			showWarningCount = data.GetInt("showWarningCount", 0);
			showWarningMinLevel = data.GetInt("showWarningMinLevel", 0);
			// Parsed the same way as alternateMusicStartDate, so the key must hold a string in the
			// DATE_TIME_FORMAT_STRING layout.
			shutdownDate = ParseDateTime(data.GetString("shutdownDate", null));

			requestBlockDurationLives = data.GetInt("requestBlockDurationLives", 0);
			requestBlockDurationSocial = data.GetInt("requestBlockDurationSocial", 0);
			boostSpeedupTime = data.GetInt("boostSpeedupTime", 0);

			livesRefillTimeSeconds = data.GetInt("livesRefillTimeSeconds", livesRefillTimeSeconds);
			maxLives = data.GetInt("maxLives", maxLives);
			acsWeightMatchable = data.GetFloat("acsWeightMatchable", acsWeightMatchable);
			acsWeightSwappable = data.GetFloat("acsWeightSwappable", acsWeightSwappable);
			snakeMaxSteps = data.GetInt("snakeMaxSteps", snakeMaxSteps);
			showBoostUnlockedPopup = data.GetBoolean("showBoostUnlockedPopup", showBoostUnlockedPopup);
			hailstormHitCount = data.GetInt("hailstormHitCount", hailstormHitCount);

			superDroneDeliveryBoostAmount = data.GetInt("superDroneDeliveryBoostAmount", superDroneDeliveryBoostAmount);

			bossMoveDelay = data.GetFloat("bossMoveDelay", bossMoveDelay);
			normalDronesAttackValue = data.GetInt("normalDronesAttackValue", normalDronesAttackValue);
			attackDronesAttackValue = data.GetInt("attackDronesAttackValue", attackDronesAttackValue);
			colorComboAttackValue = data.GetInt("colorComboAttackValue", colorComboAttackValue);

			cascadeMessageThreshold = data.GetInt("cascadeMessageThreshold", cascadeMessageThreshold);

			// Passing the object itself as the second argument mirrors the scalar pattern of using
			// the current value as the fallback.
			socialIdentityPrompt.Update(data.GetNode("socialIdentityPrompt", null), socialIdentityPrompt);

			readerThreshold = data.GetFloat("readerThreshold", readerThreshold);
			toolTipAutoHideDelay = data.GetFloat("toolTipAutoHideDelay", toolTipAutoHideDelay);

			probabilityForCharacterCelebrationOnCascade = data.GetInt("probabilityForCharacterCelebrationOnCascade", probabilityForCharacterCelebrationOnCascade);

			// Clearing before reading means a missing or null array leaves the list empty instead
			// of keeping old entries.
			videoAdsDeviceBlacklist.Clear();
			JSONArray videoAdsDeviceBlacklistJSONArray = data.GetCollection("videoAdsDeviceBlacklist", null);
			if (videoAdsDeviceBlacklistJSONArray != null)
			{
				foreach (JSONNode value in videoAdsDeviceBlacklistJSONArray)
				{
					videoAdsDeviceBlacklist.Add(value.AsString());
				}
			}

			interstitialsStartingWorldLevel.Update(data.GetNode("interstitialsStartingWorldLevel", null), interstitialsStartingWorldLevel);
			delayBetweenInterstitialsMinutes = data.GetInt("delayBetweenInterstitialsMinutes", delayBetweenInterstitialsMinutes);

			noNotificationFromHour = data.GetFloat("noNotificationFromHour", noNotificationFromHour);
			noNotificationToHour = data.GetFloat("noNotificationToHour", noNotificationToHour);

			maxNibblonianCount = data.GetInt("maxNibblonianCount", maxNibblonianCount);

			{
				// The braces above only scope this local. readerDetection is changed field by
				// field, so other holders of the same object see the new values.
				JSONNode readerDetectionJSON = data.GetNode("readerDetection", null);

				readerDetection.tapCount = readerDetectionJSON.GetInt("tapCount", readerDetection.tapCount);
				readerDetection.tapDelayThreshold = readerDetectionJSON.GetFloat("tapDelayThreshold", readerDetection.tapDelayThreshold);
				readerDetection.minLevel = readerDetectionJSON.GetInt("minLevel", readerDetection.minLevel);

				shotgunBulletProbability = data.GetFloat("shotgunBulletProbability", shotgunBulletProbability);
				converterBulletWeight = data.GetInt("converterBulletWeight", converterBulletWeight);
				converterBombWeight = data.GetInt("converterBombWeight", converterBombWeight);
				converterRainbowWeight = data.GetInt("converterRainbowWeight", converterRainbowWeight);

				starterPackOnExtraMovesScreen = data.GetBoolean("starterPackOnExtraMovesScreen", starterPackOnExtraMovesScreen);
				// Unlike its neighbours, this falls back to 0 rather than the constructor's 2.0
				// when the key is absent.
				startScreenCollectionShowDuration = data.GetFloat("startScreenCollectionShowDuration", 0);
				facebookLogin.Update(data.GetNode("facebookLogin", null));
				facebookInvite.Update(data.GetNode("facebookInvite", null));
				enableCrosslinking = data.GetBoolean("enableCrosslinking", enableCrosslinking);
				crosslinkingABTestDivider = data.GetInt("crosslinkingABTestDivider", crosslinkingABTestDivider);
				dailyBucksPopupLevel = data.GetInt("dailyBucksPopupLevel", 0);
				vendingMachineCharges = data.GetInt("vendingMachineCharges", vendingMachineCharges);
				
				// Each array element is converted by name. Enum.IsDefined and Enum.Parse compare
				// names case-sensitively, so "caged" would not match Caged and would become
				// ItemTypeId.None.
				autoFillObjectiveTypes = data.GetArrayAsList("autoFillObjectiveTypes", node =>
				{
					if (!System.Enum.IsDefined(typeof(ItemTypeId), node.AsString()))
					{
						Log.ErrorFormat("SETTINGS : Failed to parse {0} to ItemTypeId" + node);
						return ItemTypeId.None;
					}
					return (ItemTypeId)System.Enum.Parse(typeof(ItemTypeId), node.AsString());
				});

				hardModeScoreFactor = data.GetFloat("hardModeScoreFactor", hardModeScoreFactor);

                creditsPageTime = data.GetFloat("creditsPageTime", creditsPageTime);
			}
		}
		
		/// <summary>
		/// DateTime.ParseExact converts a value marked "Z" to local time, and ToUniversalTime
		/// converts it back, so the result is the configured moment in UTC. A string that does not
		/// fit the format makes ParseExact throw.
		/// </summary>
		private System.DateTime ParseDateTime(string dateTimeString)
		{
			return System.DateTime.ParseExact(dateTimeString+"Z", DATE_TIME_FORMAT_STRING, CultureInfo.InvariantCulture).ToUniversalTime();
		}

		
		/// <summary>
		/// Plain holder for the reader-detection thresholds. Settings.Update fills tapCount,
		/// tapDelayThreshold and minLevel in place.
		/// </summary>
		public class ReaderDetection
		{
			public int startLevel { get; set; }

			public int tapCount { get; set; }

			public float tapDelayThreshold { get; set; }

			public int minLevel { get; set; }
		}

		/// <summary>
		/// Animation durations and delays, in the units the view code uses. The constructor values
		/// are the defaults before any update.
		/// </summary>
		public class View : IUpdateable
		{
			public View()
			{
				snapInDuration = 0.2f;
				snapBackDuration = 0.1f;
				dissolveDuration = 0.4f;

				bulletAnimationDelay = 0.1f;
				bombAnimationDelay = 0.1f;
				rainbowAnimationDelay = 0.1f;

				rainbulletAnimationDelay = 0.2f;
				rainbombAnimationDelay = 0.2f;
				rainItemSpawnDuration = 0.2f;

				objectivesBannerVisibleDuration = 1.8f;
				wonBannerVisibleDuration = 0.8f;

				swapItemBoostMoveDuration = 0.3f;
				droppableRemoveDuration = 0.3f;
				climberMoveAnimationDuration = 0.8f;
				nibblonianMoveAnimationDuration = 0.2f;
				nibblonianMovementDelay = 0.333f;
				magnetoCompanionAnimationDuration = 0.3f;
				snakeStepDelay = 0.2f;
				colorBucketStepDuration = 0.2f;

				lastHurrahSpawnAnimationDuration = 0.3f;
				lastHurrahCompanionScoreDuration = 1.0f;
				lastHurrahFireworksAnimationDuration = 2.0f;
				lastHurrahBoardHidePhaseDuration = 2.0f;

				tutorialMoveDelay = 0.5f;

				bossSwapAnimationDelay = 1f;

				worldTitleDuration = 4.0f;
			}

			public float dissolveDuration { get; set; }
			public float snapInDuration { get; set; }
			public float snapBackDuration { get; set; }

			public float bombAnimationDelay { get; set; }
			public float bulletAnimationDelay { get; set; }
			public float rainbowAnimationDelay { get; set; }

			public float rainbulletAnimationDelay { get; set; }
			public float rainbombAnimationDelay { get; set; }
			public float rainItemSpawnDuration { get; set; }

			public float lastHurrahSpawnAnimationDuration { get; set; }
			public float lastHurrahCompanionScoreDuration { get; set; }
			public float lastHurrahFireworksAnimationDuration { get; set; }
			public float lastHurrahBoardHidePhaseDuration { get; set; }

			public float objectivesBannerVisibleDuration { get; set; }
			public float wonBannerVisibleDuration { get; set; }

			public float swapItemBoostMoveDuration { get; set; }
			public float droppableRemoveDuration { get; set; }
			public float climberMoveAnimationDuration { get; set; }
			public float nibblonianMovementDelay { get; set; }
			public float nibblonianMoveAnimationDuration { get; set; }
			public float magnetoCompanionAnimationDuration { get; set; }
			public float snakeStepDelay { get; set; }
			public float colorBucketStepDuration { get; set; }

			public float tutorialMoveDelay { get; set; }

			public float bossSwapAnimationDelay { get; set; }

			public float worldTitleDuration { get; set; }

			/// <summary>
			/// Most keys fall back to 0, so an absent key zeroes that duration. nibblonian, snake,
			/// colorBucket, tutorial, bossSwap and worldTitle timings keep their current value
			/// instead.
			/// </summary>
			public void Update(JSONNode data)
			{
				snapInDuration = data.GetFloat("snapInDuration", 0);
				snapBackDuration = data.GetFloat("snapBackDuration", 0);
				dissolveDuration = data.GetFloat("dissolveDuration", 0);

				bulletAnimationDelay = data.GetFloat("bulletAnimationDelay", 0);
				bombAnimationDelay = data.GetFloat("bombAnimationDelay", 0);
				rainbowAnimationDelay = data.GetFloat("rainbowAnimationDelay", 0);

				rainbulletAnimationDelay = data.GetFloat("rainbulletAnimationDelay", 0);
				rainbombAnimationDelay = data.GetFloat("rainbombAnimationDelay", 0);
				rainItemSpawnDuration = data.GetFloat("rainItemSpawnDuration", 0);

				objectivesBannerVisibleDuration = data.GetFloat("objectivesBannerVisibleDuration", 0);
				wonBannerVisibleDuration = data.GetFloat("wonBannerVisibleDuration", 0);

				swapItemBoostMoveDuration = data.GetFloat("swapItemBoostMoveDuration", 0);
				droppableRemoveDuration = data.GetFloat("droppableRemoveDuration", 0);
				climberMoveAnimationDuration = data.GetFloat("climberMoveAnimationDuration", 0);
				nibblonianMoveAnimationDuration = data.GetFloat("nibblonianMoveAnimationDuration", nibblonianMoveAnimationDuration);
				nibblonianMovementDelay = data.GetFloat("nibblonianMovementDelay", nibblonianMovementDelay);
				magnetoCompanionAnimationDuration = data.GetFloat("magnetoCompanionAnimationDuration", 0);
				snakeStepDelay = data.GetFloat("snakeStepDelay", snakeStepDelay);
				colorBucketStepDuration = data.GetFloat("colorBucketStepDuration", colorBucketStepDuration);

				lastHurrahSpawnAnimationDuration = data.GetFloat("lastHurrahSpawnAnimationDuration", 0);
				lastHurrahCompanionScoreDuration = data.GetFloat("lastHurrahCompanionScoreDuration", 0);
				lastHurrahFireworksAnimationDuration = data.GetFloat("lastHurrahFireworksAnimationDuration", 0);
				lastHurrahBoardHidePhaseDuration = data.GetFloat("lastHurrahBoardHidePhaseDuration", 0);

				tutorialMoveDelay = data.GetFloat("tutorialMoveDelay", tutorialMoveDelay);

				bossSwapAnimationDelay = data.GetFloat("bossSwapAnimationDelay", bossSwapAnimationDelay);

				worldTitleDuration = data.GetFloat("worldTitleDuration", worldTitleDuration);
			}
		}

		/// <summary>
		/// Keeps a list of tuning entries sorted by starting level and tracks which one applies to
		/// the player's current level.
		/// </summary>
		public class Progressive : IUpdateable
		{
			private System.Collections.Generic.List<ProgressiveEntry> entries = new System.Collections.Generic.List<ProgressiveEntry>();

			public Progressive()
			{
			}

			public ProgressiveEntry current { get; set; }

			/// <summary>
			/// Every value of the JSON object becomes one entry and the keys are ignored. After
			/// sorting by startLevel, the lowest-level entry becomes current until SetCurrentLevel
			/// is called.
			/// </summary>
			public void Update(JSONNode data)
			{
				entries.Clear();
				foreach (var keyValuePair in data.AsDictionary())
				{
					var entry = new ProgressiveEntry();
					entry.Update(keyValuePair.Value);
					entries.Add(entry);
				}
				// Sorting ascending is what lets SetCurrentLevel scan from the end and stop at the
				// first match.
				entries.Sort((a,b) => a.startLevel.CompareTo(b.startLevel));
				current = entries[0];
			}

			/// <summary>
			/// Picks the entry with the highest startLevel not above the given level, falling back
			/// to the first entry. With entries starting at 1, 20 and 50, level 30 scans 50 (too
			/// high), then 20 (match), so the 20 entry becomes current. Level 0 matches none, so
			/// the first entry stays.
			/// </summary>
			public void SetCurrentLevel(Progress worldLevelpair)
			{
				// With no entries this logs and leaves current unchanged rather than indexing an
				// empty list.
				if(entries.Count < 1)
				{
					Log.Info ("Settings.Progressive has no entries!");
					return;
				}
				
				current = entries[0];
				for(int i = entries.Count - 1; i >= 0; i--)
				{
					if(entries[i].startLevel <= worldLevelpair)
					{
						current = entries[i];
						break;
					}
				}
			}
		}

		/// <summary>
		/// One row of level-dependent pacing values. startLevel is built from a single integer
		/// through the Progress(int) constructor.
		/// </summary>
		public class ProgressiveEntry : IUpdateable
		{
			public ProgressiveEntry()
			{
			}

			public Progress startLevel { get; set; }

			public float moveDuration { get; set; }

			public float hintDelay { get; set; }

			public float hintInitialDelay { get; set; }

			public int illegalMovesBeforeShowingHint { get; set; }

			public float objectiveFlyUpDuration { get; set; }

			public float objectiveFlyUpOffset { get; set; }

			public void Update(JSONNode data)
			{
				// Each call creates a new Progress, unlike the Settings fields that update theirs
				// in place.
				startLevel = new Progress(data.GetInt("startLevel", 0));
				moveDuration = data.GetFloat("moveDuration", 0);
				hintDelay = data.GetFloat("hintDelay", 0);
				hintInitialDelay = data.GetFloat("hintInitialDelay", 0);
				illegalMovesBeforeShowingHint = data.GetInt("illegalMovesBeforeShowingHint", 0);
				objectiveFlyUpDuration = data.GetFloat("objectiveFlyUpDuration", 0);
				objectiveFlyUpOffset = data.GetFloat("objectiveFlyUpOffset", 0);
			}
		}

		/// <summary>
		/// Holds A/B test switches. Its Update resets collectionsAvailable to false when the key is
		/// missing.
		/// </summary>
		public class ABTests
		{
			public ABTests()
			{
			}
			
			public bool collectionsAvailable { get; set; }

			public void Update(JSONNode data)
			{
				collectionsAvailable = data.GetBoolean("collectionsAvailable", false);
			}
		}

		/// <summary>
		/// Difficulty tuning in two layers: global modifiers chosen by player progress, and level
		/// modifiers chosen by average attempts per level. The constructor defaults apply until
		/// Update replaces them. baseModifiers is set only here and Update never touches it.
		/// </summary>
		public class AdaptiveDifficulty : IUpdateable
		{
			public AdaptiveDifficulty()
			{
				globalStartingAt = new Progress { world = 1, level = 6 };
				globalAmountTriesForAverage = 5;
				minValue = 0.5f;
				averageValue = 1.0f;
				maxValue = 4.0f;
				
				globalModifiers = new System.Collections.Generic.List<GlobalModifier>();

				startingAt = new Progress { world = 1, level = 6 };
				endingAt = new Progress { world = 99, level = 99 };
				amountTriesForAverage = 5;

				levelModifiers = new System.Collections.Generic.List<LevelModifier>();
				baseModifiers = new float[] { 0.8f, 0.85f, 0.9f, 0.95f, 1.0f, 1.5f, 2f, 2.5f, 3f };
			}

			/// <summary>
			/// Callers keeping a tries history need the longer of the two averaging windows. With
			/// both defaults at 5 this is 5, and with 3 and 8 it would be 8.
			/// </summary>
			public int triesHistoryMaxLength
			{
				get { return Math.Max(globalAmountTriesForAverage, amountTriesForAverage); }
			}

		#region GLOBAL
			public Progress globalStartingAt { get; set; }
			public int globalAmountTriesForAverage { get; set; }

			public float minValue { get; set; }
			public float averageValue { get; set; }
			public float maxValue { get; set; }
			
			public System.Collections.Generic.List<GlobalModifier> globalModifiers;
		#endregion
			
		#region LEVEL

			public Progress startingAt { get; set; }

			public Progress endingAt { get; set; }

			public int amountTriesForAverage { get; set; }

			public System.Collections.Generic.List<LevelModifier> levelModifiers;

			public float[] baseModifiers { get; set; }
		#endregion
			/// <summary>
			/// Progress fields are updated in place, while both modifier lists are replaced by
			/// fresh lists built from their JSON nodes. Each element goes through the
			/// GlobalModifier or LevelModifier constructor that takes a node.
			/// </summary>
			public void Update(JSONNode data)
			{
			#region GLOBAL

				globalStartingAt.Update(data.GetNode("globalStartingAt", null));
				globalAmountTriesForAverage = data.GetInt("globalAmountTriesForAverage", 0);

				minValue = data.GetFloat("minValue", minValue);
				averageValue = data.GetFloat("averageValue", averageValue);
				maxValue = data.GetFloat("maxValue", maxValue);

				globalModifiers = data.GetNode("globalModifiers", null).ToList(dict => new GlobalModifier(dict), "{0}");

			#endregion
			#region LEVEL
				startingAt.Update(data.GetNode("startingAt", null));
				// Only endingAt is guarded against an absent node, so a missing "endingAt" keeps
				// the constructor's world 99, level 99.
				if(data.GetNode("endingAt", null) != null)endingAt.Update(data.GetNode("endingAt", null));
				amountTriesForAverage = data.GetInt("amountTriesForAverage", 0);

				levelModifiers = data.GetNode("levelModifiers", null).ToList(dict => new LevelModifier(dict), "{0}");
			#endregion
			}

			/// <summary>
			/// Returns the global modifier with the highest minLevel that is still at or below the
			/// player's progress, or null if none qualifies. For example, minLevels 1/1, 3/1 and
			/// 5/1 with the player at 4/2 give 3/1.
			/// </summary>
			public GlobalModifier GetGlobalModifier(Progress userWorldLevel)
			{
				var minWorldLevel = new Progress { world = 0, level = 0 };
				GlobalModifier globalModifier = null;

				foreach (var gm in globalModifiers)
				{
					// The strict > against a running best starting at world 0, level 0 means a
					// modifier whose minLevel is exactly 0/0 is never chosen. When two modifiers
					// share a minLevel, the earlier one in the list wins.
					if (gm.minLevel <= userWorldLevel && gm.minLevel > minWorldLevel)
					{
						minWorldLevel = gm.minLevel;
						globalModifier = gm;
					}
				}
				return globalModifier;
			}

			/// <summary>
			/// Same selection rule as GetGlobalModifier, using minAverage. With minAverage 1, 2 and
			/// 3 and averageAttempts 2.5, the result is the 2 entry. An average below every
			/// minAverage returns null.
			/// </summary>
			public LevelModifier GetLevelModifier(float averageAttempts)
			{
				var min = 0.0f;
				LevelModifier levelModifier = null;
				
				foreach (var lm in levelModifiers)
				{
					// The running minimum starts at 0 with a strict >, so an entry with minAverage
					// 0 or less is never selected.
					if (lm.minAverage <= averageAttempts && lm.minAverage > min)
					{
						min = lm.minAverage;
						levelModifier = lm;
					}
				}
				return levelModifier;
			}
			
			/// <summary>
			/// Thresholds and won/lost multipliers that apply from minLevel onward. The
			/// parameterless constructor supplies defaults. The JSON constructor supplies none, so
			/// absent keys become 0.
			/// </summary>
			public class GlobalModifier : IUpdateable
			{
				public GlobalModifier()
				{
					minLevel = new Progress { world = 1, level = 1 };
					minTries = 1.0f;
					maxTries = 1.0f;
					wonModifierIn = 0.9f;
					wonModifierOut = 0.95f;
					lostModifierIn = 1.2f;
					lostModifierOut = 1.1f;
				}

				/// <summary>
				/// minLevel must exist before Update, because Update fills it in place rather than
				/// assigning a new Progress.
				/// </summary>
				public GlobalModifier(Alsanor.Foundation.Json.JSONNode data)
				{
					minLevel = new Progress();
					Update(data);
				}

				public Progress minLevel { get; set; }

				public float minTries { get; set; }

				public float maxTries { get; set; }

				public float wonModifierIn { get; set; }

				public float wonModifierOut { get; set; }

				public float lostModifierIn { get; set; }

				public float lostModifierOut { get; set; }
				
				public void Update(Alsanor.Foundation.Json.JSONNode data)
				{
					minLevel.Update(data.GetNode("minLevel", null));
					
					minTries = data.GetFloat("minTries", 0);
					maxTries = data.GetFloat("maxTries", 0);

					wonModifierIn = data.GetFloat("wonModifierIn", 0);
					wonModifierOut = data.GetFloat("wonModifierOut", 0);

					lostModifierIn = data.GetFloat("lostModifierIn", 0);
					lostModifierOut = data.GetFloat("lostModifierOut", 0);
				}

				public override string ToString()
				{
					return string.Format("[GlobalModifier: minLevel={0}, minTries={1}, maxTries={2}, wonModifierIn={3}, wonModifierOut={4}, lostModifierIn={5}, lostModifierOut={6}]", minLevel, minTries, maxTries, wonModifierIn, wonModifierOut, lostModifierIn, lostModifierOut);
				}
			}

			/// <summary>
			/// Per-average-attempts row with three candidate modifier arrays. GetModifiers chooses
			/// one of them using a GlobalModifier's tries range.
			/// </summary>
			public class LevelModifier : IUpdateable
			{
				public LevelModifier()
				{
					minAverage = 1f;
					baseModiMin = new float[] { 1f, 1f, 1.5f, 2f, 2.5f, 3f };
					baseModiMinMax = new float[] { 1f, 1.5f, 2f, 2.5f, 3f };
					baseModiMax = new float[] { 1.5f, 2f, 2.5f, 3f};
				}

				/// <summary>
				/// The arrays are not preset here, but Update assigns all three from GetArrayFloat.
				/// </summary>
				public LevelModifier(Alsanor.Foundation.Json.JSONNode data)
				{
					Update(data);
				}

				public float minAverage { get; set; }

				public float[] baseModiMin { get; set; }

				public float[] baseModiMinMax { get; set; }

				public float[] baseModiMax { get; set; }

				public void Update(Alsanor.Foundation.Json.JSONNode data)
				{
					minAverage = data.GetFloat("minAverage", 0);

					baseModiMin = GetArrayFloat(data, "baseModiMin");
					baseModiMinMax = GetArrayFloat(data, "baseModiMinMax");
					baseModiMax = GetArrayFloat(data, "baseModiMax");
				}
				
				/// <summary>
				/// Copies a JSON array of numbers into a float array, keeping order. The
				/// collection's Count only sets the starting capacity.
				/// </summary>
				private float[] GetArrayFloat(JSONNode data, string collectionName)
				{
					JSONArray collectionNodes = data.GetCollection(collectionName, null);
					System.Collections.Generic.List<float> collection = new System.Collections.Generic.List<float>(collectionNodes.Count);
					foreach (JSONNode value in collectionNodes)
					{
						collection.Add(value.AsFloat());
					}
					return collection.ToArray();
				}

				/// <summary>
				/// Chooses baseModiMin when the average is below the global minTries, baseModiMax
				/// when it is above maxTries, and baseModiMinMax otherwise, with both bounds
				/// inclusive. With minTries 1 and maxTries 3, averages 0.5, 2 and 3.5 give Min,
				/// MinMax and Max. The array returned is the stored one itself.
				/// </summary>
				public float[] GetModifiers(GlobalModifier globalModifier, float averageAttempts)
				{
					var modifiers = baseModiMinMax;

					if (averageAttempts < globalModifier.minTries)
					{
						modifiers = baseModiMin;
					}
					else if (averageAttempts > globalModifier.maxTries)
					{
						modifiers = baseModiMax;
					}

					return modifiers;
				}

				public override string ToString()
				{
					return string.Format("[LevelModifier: minAverage={0}, baseModiMin={1}, baseModiMinMax={2}, baseModiMax={3}]", minAverage, baseModiMin, baseModiMinMax, baseModiMax);
				}
			}
		}

		/// <summary>
		/// Schedule of level releases. Each entry pairs a world/level Progress with a release date.
		/// Reads compare against a clock, so worldConfig and timeService must be set, which
		/// Settings.PostConstruct does.
		/// </summary>
		public class ReleaseDates : IUpdateable
		{
			/// <summary>
			/// Captures four-digit year, two-digit month and two-digit day separated by slashes.
			/// Without anchors it matches anywhere inside a longer string.
			/// </summary>
			private const string REGEX_BASIC_DATE = @"(\d{4})\/(\d{2})\/(\d{2})";
			private const string KEY_RELEASE_LEVEL = "level";
			private const string KEY_RELEASE_DATE = "releaseDate";
			/// <summary>
			/// DateTime.MinValue serves as a marker for "no date". HasReleaseDatePassed treats it
			/// as already released.
			/// </summary>
			private static readonly System.DateTime NO_RELEASE_DATE = System.DateTime.MinValue;
			
			public IWorldConfig worldConfig { get; set; }
			public ITimeService timeService { get; set; }
			
			public ReleaseDates()
			{
				levelReleaseSchedule = new System.Collections.Generic.List<LevelRelease>();
			}

			public System.Collections.Generic.List<LevelRelease> levelReleaseSchedule { get; private set; }
			
			/// <summary>
			/// Returns the level of the soonest release that is still in the future. If there is
			/// none, it returns world amountActiveWorlds, level 0. Dates at or beyond the cap built
			/// on the next line are ignored. "Now" comes from ThreadSafe.Time.UtcNow, not from
			/// timeService.
			/// </summary>
			public Progress endOfContent
			{
				get
				{
					var minDate = new System.DateTime(3000, 1, 1);
					var now = Alsanor.ThreadSafe.Time.UtcNow();
					// This default is returned when no future release exists, so it must reflect
					// the worlds currently active.
					Progress endOfContent = new Progress { world = worldConfig.amountActiveWorlds, level = 0 };

					foreach (var releaseDatePair in levelReleaseSchedule)
					{
						// Keeps the earliest qualifying date seen so far. With future releases at
						// two and five days from now, the two-day entry's level is returned.
						if (releaseDatePair.releaseDate > now && releaseDatePair.releaseDate < minDate)
						{
							endOfContent = releaseDatePair.level;
							minDate = releaseDatePair.releaseDate;
						}
					}
					return endOfContent;
				}
			}
			
			/// <summary>
			/// Returns the first schedule entry, in list order, whose date has not passed. Update
			/// adds entries in JSON order and nothing sorts them. If all dates have passed, it
			/// returns a placeholder at world 100, level 1 with NO_RELEASE_DATE.
			/// </summary>
			public LevelRelease GetNextReleaseInfo()
			{
				LevelRelease firstValidLevelRelease = new LevelRelease { level = new Progress { world = 100, level = 1 }, releaseDate = NO_RELEASE_DATE };
				
				foreach (var levelRelease in levelReleaseSchedule) {
					if(!HasReleaseDatePassed(levelRelease.releaseDate))
					{
						firstValidLevelRelease = levelRelease;
						break;
					}
				}
				return firstValidLevelRelease;
			}

			/// <summary>
			/// Returns the date of the last entry in list order whose level is at or below the
			/// given level. The list is not sorted, so in a level-ascending schedule that is the
			/// nearest earlier release. If nothing qualifies, MinValue is returned, which counts as
			/// released.
			/// </summary>
			public System.DateTime GetReleaseDate(Progress level)
			{
				var releaseDate = System.DateTime.MinValue;

				foreach(var levelRelease in levelReleaseSchedule)
				{
					if(levelRelease.level <= level)
					{
						releaseDate = levelRelease.releaseDate;
					}
				}

				return releaseDate;
			}
			
			public class LevelRelease
			{
				public Progress level;
				public System.DateTime releaseDate;
			}
			
			/// <summary>
			/// Rebuilds the schedule from a JSON object whose values each hold a "level" node and a
			/// "releaseDate" string. The outer keys are ignored and the old entries are discarded
			/// first.
			/// </summary>
			public void Update(JSONNode node)
			{
				levelReleaseSchedule.Clear();
				
				JSONObject nodeAsObject = node.AsDictionary();
				
				foreach (var keyValue in nodeAsObject)
				{
					Progress level = new Progress();
					// A fresh Progress per entry is needed so that entries do not share one
					// mutable level.
					level.Update(keyValue.Value.GetNode(KEY_RELEASE_LEVEL, null));
					
					levelReleaseSchedule.Add(new LevelRelease
					{
						releaseDate = ParseReleaseDate(keyValue.Value.GetString(KEY_RELEASE_DATE, null)),
						level = level
					});
				}
			}
			
			/// <summary>
			/// A date counts as passed if it is the no-date marker or falls before
			/// timeService.currentMinTime. For this reason an unparsable release date never blocks
			/// content.
			/// </summary>
			public bool HasReleaseDatePassed(System.DateTime date)
			{
				return date == NO_RELEASE_DATE || date < timeService.currentMinTime;
			}

			public bool HasReleaseDatePassed(Progress level)
			{
				return HasReleaseDatePassed(GetReleaseDate(level));
			}

			/// <summary>
			/// Extracts year, month and day and builds a date with Unspecified kind at midnight.
			/// Text around the date, such as a time of day, is ignored. On no match, it logs and
			/// returns NO_RELEASE_DATE.
			/// </summary>
			private System.DateTime ParseReleaseDate(string str)
			{
				System.Text.RegularExpressions.Regex matchBasicDate = new System.Text.RegularExpressions.Regex(REGEX_BASIC_DATE);
				System.Text.RegularExpressions.Match match = matchBasicDate.Match(str);
				// A successful match of this pattern has four groups: the whole match plus three
				// captures. That is why the check is > 3.
				if (match.Success && match.Groups.Count > 3)
				{
					int year = int.Parse(match.Groups[1].Value);
					int month = int.Parse(match.Groups[2].Value);
					int day = int.Parse(match.Groups[3].Value);
					// The regex guarantees digits but not a valid calendar date, so a month such
					// as 13 makes this constructor throw instead of reaching the log below.
					return new System.DateTime(year, month, day);
				}
				
				Log.Error(string.Format("SETTINGS CONFIG: RELEASE DATE {0} IS INVALID {1} : {2}", str, match.Success, match.Groups.Count),string.Empty);
				return NO_RELEASE_DATE;
			}
		}
		
		/// <summary>
		/// Tuning for board refill and reshuffle behaviour. Every key falls back to its current
		/// value, so the constructor defaults survive partial JSON.
		/// </summary>
		public class SmartRefill : IUpdateable
		{
			public SmartRefill()
			{
				smartRefillEnabled = true;
				reshuffleEnabled = true;
				maxCascadesOver10Moves = 18;
				maxCascadesThisMove = 7;
				maxCascadesLastMove = 3;
				turnsBefore5ComboRefill = 3;
				refillTimeLimitMS = 100;
				refillFallbackTimeLimitMS = 500;
				initColorsTimeLimitMS = 500;
			}

			public bool smartRefillEnabled { get; set; }
			public bool reshuffleEnabled { get; set; }
			public int maxCascadesOver10Moves { get; set; }
			public int maxCascadesThisMove { get; set; }
			public int maxCascadesLastMove { get; set; }
			public int turnsBefore5ComboRefill { get; set; }
			public long refillTimeLimitMS { get; set; }
			public long refillFallbackTimeLimitMS { get; set; }
			public long initColorsTimeLimitMS { get; set; }

			public void Update(JSONNode data)
			{
				smartRefillEnabled = data.GetBoolean("smartRefillEnabled", smartRefillEnabled);
				reshuffleEnabled = data.GetBoolean("reshuffleEnabled", reshuffleEnabled);
				maxCascadesOver10Moves = data.GetInt("maxCascadesOver10Moves", maxCascadesOver10Moves);
				maxCascadesThisMove = data.GetInt("maxCascadesThisMove", maxCascadesThisMove);
				maxCascadesLastMove = data.GetInt("maxCascadesLastMove", maxCascadesLastMove);
				turnsBefore5ComboRefill = data.GetInt("turnsBefore5ComboRefill", turnsBefore5ComboRefill);
				// The three limits are longs but are read through GetInt, so configured values
				// must fit in an int. The current value is cast down to serve as the fallback.
				refillTimeLimitMS = data.GetInt("refillTimeLimitMS", (int)refillTimeLimitMS);
				refillFallbackTimeLimitMS = data.GetInt("refillFallbackTimeLimitMS", (int)refillFallbackTimeLimitMS);
				initColorsTimeLimitMS = data.GetInt("initColorsTimeLimitMS", (int)initColorsTimeLimitMS);
			}
		}
		
		/// <summary>
		/// Timing and level gates for the in-game message feature. The field initializers are the
		/// defaults, and Update keeps each one when its key is absent.
		/// </summary>
		public class Twitcher : IUpdateable
		{
			public int delayInSessionMinSeconds = 10;
			public int delayInSessionMaxSeconds = 300;
			public int replyDelay = 30;
			public int newDailyTwitchAfterHours = 23;
			public int unlockLevel = 12;
			public float delayOSNotificationMinHours = 0.5f;
			public float delayOSNotificationMaxHours = 23f;
			public int likeDelaySeconds = 10;
			public float showNotificaitonDuration = 8.0f;
			public int disableDailyTwitchStartLevel;
			public int disableDailyTwitchEndLevel;

			/// <summary>
			/// The notification duration is read from the key "showNotificaitonDuraiton", spelled
			/// exactly like that, so the JSON must use that spelling.
			/// </summary>
			public void Update(JSONNode data)
			{
				delayInSessionMinSeconds = data.GetInt("delayInSessionMinSeconds", delayInSessionMinSeconds);
				delayInSessionMaxSeconds = data.GetInt("delayInSessionMaxSeconds", delayInSessionMaxSeconds);
				replyDelay = data.GetInt("replyDelay", replyDelay);
				newDailyTwitchAfterHours = data.GetInt("newDailyTwitchAfterHours", newDailyTwitchAfterHours);
				unlockLevel = data.GetInt("unlockLevel", unlockLevel);
				delayOSNotificationMinHours = data.GetFloat("delayOSNotificationMinHours", delayOSNotificationMinHours);
				delayOSNotificationMaxHours = data.GetFloat("delayOSNotificationMaxHours", delayOSNotificationMaxHours);
				likeDelaySeconds = data.GetInt("likeDelaySeconds", likeDelaySeconds);
				showNotificaitonDuration = data.GetFloat("showNotificaitonDuraiton", showNotificaitonDuration);
				disableDailyTwitchStartLevel = data.GetInt("disableDailyTwitchStartLevel", disableDailyTwitchStartLevel);
				disableDailyTwitchEndLevel = data.GetInt("disableDailyTwitchEndLevel", disableDailyTwitchEndLevel);
			}
		}

		/// <summary>
		/// Configuration and draw logic for the ad-funded prize wheel. It holds a weighted list of
		/// normal and special prizes and a separate jackpot list that can be narrowed by player
		/// level. Update must run before any draw, because the prize lists are only created there.
		/// </summary>
		public class AdSpin : IUpdateable
		{
			public AdSpin()
			{
			}

			private const string PRIZES_KEY = "prizes";
			private const string PRIZE_TYPE_KEY = "type";
			private const string PRIZE_SPECIAL_KEY = "isSpecial";
			private const string PRIZE_QUANTITY_KEY = "quantity";
			private const string PRIZE_PROBABILITY_KEY = "probability";
			private const string UNLOCKED_KEY = "unlockedAtGlobalLevel";
			private const string RECHARGE_TIME_KEY = "rechargeTimeSeconds";
			private const string SPECIAL_PROBABILITY_KEY = "specialPrizeProbability";
			private const string JACKPOT_NUMBER_OF_SPINS = "jackpotNumberOfSpins";
			private const string JACKPOT_PRIZES_KEY = "jackpotPrizes";
			private const string JACKPOT_IS_ENABLED_KEY = "isEnabled";
			private const string MINIMUM_LEVEL_KEY = "minimumLevel";

			private int _unlockedAtGlobalLevel = 36;
			private int _rechargeTimeSeconds = 600;
			/// <summary>
			/// Default weight given to the special slot that GetPrizeList builds. Update resets it
			/// to 0 when the key is missing.
			/// </summary>
			private int _specialPrizeProbability = 100;
			private int _jackpotNumberofSpins = 5;

			private System.Collections.Generic.List<Prize> _prizes;
			private System.Collections.Generic.List<Prize> _jackpotPrizes;

			public int rechargeTimeSeconds
			{
				get {return _rechargeTimeSeconds;}
			}

			public int unlockedAtGlobalLevel
			{
				get {return _unlockedAtGlobalLevel;}
			}
			
			public int jackpotNumberofSpins
			{
				get {return _jackpotNumberofSpins;}
			}

			public System.Collections.Generic.List<Prize> jackpotPrizes
			{
				get {return _jackpotPrizes; }
			}

			/// <summary>
			/// The unlock level and recharge time keep their current values when absent, but the
			/// special probability and jackpot spin count fall back to 0. Both prize lists are
			/// rebuilt from scratch. Jackpot prizes start enabled unless "isEnabled" says
			/// otherwise.
			/// </summary>
			public void Update (JSONNode data)
			{
				_unlockedAtGlobalLevel =  data.GetInt(UNLOCKED_KEY, _unlockedAtGlobalLevel);
				_rechargeTimeSeconds = data.GetInt(RECHARGE_TIME_KEY, _rechargeTimeSeconds);
				_specialPrizeProbability = data.GetInt(SPECIAL_PROBABILITY_KEY, 0); 
				_jackpotNumberofSpins = data.GetInt(JACKPOT_NUMBER_OF_SPINS, 0);

				// Normal and special prizes share this array and are told apart by "isSpecial".
				// Each one's "probability" is its weight in GetRandomPrizeIndex.
				JSONArray prizeJsonArray = data.GetCollection(PRIZES_KEY, null);
				_prizes = new System.Collections.Generic.List<Prize>();

				foreach (JSONNode value in prizeJsonArray)
				{
					_prizes.Add(new Prize()
				     {
						type = EnumUtils.ParseEnum<RewardId> (value.GetString (PRIZE_TYPE_KEY, null)),
						isSpecial = value.GetBoolean (PRIZE_SPECIAL_KEY, false),
						quantity = value.GetInt (PRIZE_QUANTITY_KEY, 0),
						probability = value.GetInt (PRIZE_PROBABILITY_KEY, 0)
					});
				}

				JSONArray jackpotPrizesJsonArray = data.GetCollection(JACKPOT_PRIZES_KEY, null);
				_jackpotPrizes = new System.Collections.Generic.List<Prize>();
				
				foreach (JSONNode value in jackpotPrizesJsonArray)
				{
					Prize prize = new Prize()
					{
						type = EnumUtils.ParseEnum<RewardId> (value.GetString (PRIZE_TYPE_KEY, null)),
						quantity = value.GetInt (PRIZE_QUANTITY_KEY, 0),
						isEnabled = value.GetBoolean(JACKPOT_IS_ENABLED_KEY, true),
						minimumLevel = value.GetInt(MINIMUM_LEVEL_KEY, 0)
					};
					
					_jackpotPrizes.Add(prize);
				}
			}
			
			/// <summary>
			/// Disables every jackpot prize whose minimumLevel, converted through Progress(int), is
			/// above the current level. It never re-enables one, so enabled flags only return when
			/// Update rebuilds the list.
			/// </summary>
			public void UpdateJackpotPrizesBasedOnLevel(Progress currentLevel)
			{
				foreach(Prize prize in _jackpotPrizes)
				{
					if(new Progress(prize.minimumLevel) > currentLevel)
					{
						prize.isEnabled = false;
					}
				}
			}

			/// <summary>
			/// Returns null for an out-of-range index instead of throwing, including when the
			/// jackpot list is empty.
			/// </summary>
			public Prize GetJackpotPrizeFromIndex(int index)
			{
				Prize result = null;
				
				if( index < _jackpotPrizes.Count && index >= 0 )
				{
					result = _jackpotPrizes[index];
				}
				
				return result;
			}
			
			/// <summary>
			/// Picks uniformly among enabled jackpot prizes and returns the chosen index in the
			/// full list. If none is enabled, it returns 0, whatever that prize's state.
			/// </summary>
			public int GetRandomJackpotIndex()
			{
				int index = 0;

				System.Collections.Generic.List<int> tmpList = new System.Collections.Generic.List<int>();
				
				for(int i = 0; i < _jackpotPrizes.Count; i++)
				{
					if(_jackpotPrizes[i].isEnabled)
					{
						tmpList.Add(i);
					}
				}

				if(tmpList.Count > 0)
				{
					index = tmpList[UnityEngine.Random.Range(0, tmpList.Count)];
				}

				return index;
			}

			/// <summary>
			/// Draws one prize by weight. The list is only read, even though it is passed by ref.
			/// </summary>
			public Prize GetRandomPrize(ref System.Collections.Generic.List<Prize> prizes)
			{
				return prizes[GetRandomPrizeIndex(ref prizes)];
			}

			/// <summary>
			/// Weighted draw: sum all probabilities, pick an integer in [0, total), then walk
			/// cumulative sums until the pick falls below one. With weights 10, 30 and 60 the total
			/// is 100. A pick of 25 passes 10 and stops at 40, so it returns index 1.
			/// </summary>
			public int GetRandomPrizeIndex(ref System.Collections.Generic.List<Prize> prizes)
			{
				int probabilityTotal = 0;

				prizes.ForEach( o =>
				               {
					probabilityTotal += o.probability;
				});

				// UnityEngine.Random.Range with int arguments excludes the maximum, so every pick
				// lands inside exactly one prize's band.
				int chance = UnityEngine.Random.Range(0, probabilityTotal);

				int probabilityCount = 0;

				for (int index = 0; index < prizes.Count; index++)
				{
					Prize prize = prizes[index];
					probabilityCount += prize.probability;
					
					if (chance < probabilityCount)
					{
						return index;
					}
				}

				// Reached only when no band contains the pick, as when every weight is 0. The draw
				// then logs and defaults to the first prize.
				Log.Error ("AD SPIN : UNABLE TO FIND PRIZE USING CONFIG VALUES", string.Empty);

				return 0;
			}

			/// <summary>
			/// Value tier of a prize. DiamondWheel uses it to draw a prize matching a tier in its
			/// result sequence.
			/// </summary>
			public enum ItemValue
			{
				Low,
				High,
				VeryHigh
			}

			/// <summary>
			/// Shared by AdSpin and DiamondWheel. Each wheel fills only the fields it reads:
			/// weights and the special flag for AdSpin, and the tier for DiamondWheel's normal
			/// prizes.
			/// </summary>
			public class Prize
			{
				public RewardId type;
				public bool isSpecial;
				public int quantity;
				public int probability;
				public ItemValue itemValue;
				public bool isEnabled;
				public int minimumLevel;
			}

			/// <summary>
			/// Builds the list shown on the wheel. Index 0 is one special prize drawn by weight
			/// from the user's eligible specials, followed by all normal prizes in config order.
			/// The special entry is a new Prize whose weight is replaced by
			/// _specialPrizeProbability, so its own configured weight only affects which special is
			/// picked.
			/// </summary>
			public System.Collections.Generic.List<Prize> GetPrizeList(IUser user)
			{
				System.Collections.Generic.List<Prize> tmpList = new System.Collections.Generic.List<Prize>();
				System.Collections.Generic.List<Prize> specialPrizes = GetSpecialPrizes (user);

				// FindAll returns a new list, but it holds the same Prize objects as _prizes.
				System.Collections.Generic.List<Prize> normalPrizes = _prizes.FindAll(o => !o.isSpecial);

				//Special Prizes
				Prize specialPrize = GetRandomPrize(ref specialPrizes);
				tmpList.Add(new Prize(){ type = specialPrize.type, probability = _specialPrizeProbability, quantity = specialPrize.quantity, isSpecial = true });

				tmpList.AddRange(normalPrizes);

				return tmpList;
			}

			/// <summary>
			/// Returns the special prizes the user may win. Cash, Lives and card rewards are always
			/// kept. Each other special is treated as a boost and kept only if the user's
			/// boost-unlocked marker is set. Each locked one is removed and, if at least one boost
			/// is unlocked, replaced by a random unlocked boost type that keeps the locked prize's
			/// weight and quantity.
			/// </summary>
			private System.Collections.Generic.List<Prize> GetSpecialPrizes(IUser user)
			{
				System.Collections.Generic.List<Prize> specialPrizes = new System.Collections.Generic.List<Prize>(_prizes.FindAll(o => o.isSpecial)); 
				
				System.Collections.Generic.List<Prize> lockedPrizes = new System.Collections.Generic.List<Prize>();
				System.Collections.Generic.List<Prize> unlockedPrizes = new System.Collections.Generic.List<Prize>();

				specialPrizes.ForEach(o => 
				{
					// Only boost rewards reach ToBoostType. Cash, Lives and cards are skipped
					// here, so they are never treated as locked.
					if(o.type != RewardId.Cash && o.type != RewardId.Lives && !o.type.IsCard())
					{
						string tmp = ProgressMarkerHelper.GetMarkerForBoostUnlocked(ToBoostType(o.type));
						
						if(user.progressMarkers.IsSetInNormal(tmp))
						{
							unlockedPrizes.Add(o);
						}
						else
						{
							lockedPrizes.Add(o);
						}
					}
				});

				// Removal happens before replacement, so a locked prize never stays in the list.
				// With no unlocked boosts, locked specials are simply dropped.
				lockedPrizes.ForEach(o =>  specialPrizes.Remove(o));

				//Replace locked prizes with unlocked ones
				if(unlockedPrizes.Count > 0)
				{
					// Each locked prize gets its own random draw, so two locked slots can be
					// filled with the same unlocked type.
					lockedPrizes.ForEach(lockedPrize =>
					{
						var unlockedPrize = unlockedPrizes[UnityEngine.Random.Range(0, unlockedPrizes.Count)];
						
						var prize = new Prize()
						{
							type = unlockedPrize.type,
							probability = lockedPrize.probability,
							quantity = lockedPrize.quantity,
							isSpecial = true
						};
						
						specialPrizes.Add(prize);
					});
				}

				return specialPrizes;
			}

			/// <summary>
			/// Maps the three boost-type rewards to their BoostType. Any other reward logs an error
			/// and falls back to SuperDroneBulletBombRainbow.
			/// </summary>
			private BoostType ToBoostType(RewardId type)
			{
				switch (type)
				{
				case RewardId.Doomlivery:
					return BoostType.SuperDroneDelivery;
				case RewardId.FishyMeal:
					return BoostType.SuperDroneBulletBombRainbow;
				case RewardId.Spheroboom:
					return BoostType.TileClear;
				default:
                    Log.ErrorFormat("ADSPIN : UNSUPPORTED CONVERT TO BOOSTTYPE - {0}", type);
					return BoostType.SuperDroneBulletBombRainbow;
				}
			}
		}

		/// <summary>
		/// Configuration for the paid prize wheel. Outcomes follow a fixed sequence of value tiers
		/// from config, and each tier is turned into a prize by a uniform draw among prizes of that
		/// tier. Jackpot handling mirrors AdSpin. Update must run before the prize lists or result
		/// order are used.
		/// </summary>
		public class DiamondWheel : IUpdateable
		{
			public DiamondWheel()
			{
			}

			private const string PRIZES_KEY = "prizes";
			private const string PRIZE_TYPE_KEY = "type";
			private const string PRIZE_QUANTITY_KEY = "quantity";
			private const string PRIZE_VALUE_KEY = "value";
			private const string UNLOCKED_KEY = "unlockedAtGlobalLevel";
			private const string SPECIAL_PROBABILITY_KEY = "specialPrizeProbability";
			private const string DEFAULT_END_DATE_KEY = "diamondWheelDefaultEndDate";
			private const string DEFAULT_USER_SPEND_PRICE  = "diamondWheelDefaultUserPrice";
			private const string PRIZE_RESULTS_KEY  = "prizeResultsOrder";
			private const string SPIN_PRICE_KEY = "spinPrice";
			private const string DIAMOND_WHEEL_ENABLED_KEY = "diamondWheelEnabled";
			private const string JACKPOT_NUMBER_OF_SPINS = "jackpotNumberOfSpins";
			private const string JACKPOT_PRIZES_KEY = "jackpotPrizes";
			private const string JACKPOT_IS_ENABLED_KEY = "isEnabled";
			private const string MINIMUM_LEVEL_KEY = "minimumLevel";
			/// <summary>
			/// Same layout as Settings.DATE_TIME_FORMAT_STRING. ParseDateTime below repeats the
			/// literal instead of using this constant.
			/// </summary>
			public const string DATE_TIME_FORMAT_STRING = "yyyy/M/d H:mK";
			
			private int _unlockedAtGlobalLevel = 31;
			private int _specialPrizeProbability = 35;
			private float _defaultUserSpendPrice = 4.99f;
			private int _jackpotNumberofSpins = 5;

			private System.Collections.Generic.List<Settings.AdSpin.Prize> _prizes;
			private System.Collections.Generic.List<Settings.AdSpin.Prize> _jackpotPrizes;
			private System.DateTime _diamondViewDefaultEndDate;
			private int _spinPrice;
			private bool _diamondWheelEnabled;

			private System.Collections.Generic.List<Settings.AdSpin.ItemValue> _prizeResults;

			public int unlockedAtGlobalLevel
			{
				get {return _unlockedAtGlobalLevel;}
			}

			public System.DateTime diamondViewDefaultEndDate
			{
				get {return _diamondViewDefaultEndDate; }
			}
			
			public float defaultUserSpendPrice
			{
				get {return _defaultUserSpendPrice; }
			}

			public System.Collections.Generic.List<Settings.AdSpin.ItemValue> prizeResults
			{
				get {return _prizeResults; }
			}

			public System.Collections.Generic.List<Settings.AdSpin.Prize> prizes
			{
				get {return _prizes; }
			}
			
			public System.Collections.Generic.List<Settings.AdSpin.Prize> jackpotPrizes
			{
				get {return _jackpotPrizes; }
			}
			
			public int specialPrizeProbability
			{
				get {return _specialPrizeProbability; }
			}
			
			public int spinPrice
			{
				get {return _spinPrice; }
			}

			public bool diamondWheelEnabled
			{
				get{ return _diamondWheelEnabled; }
			}
			
			public int jackpotNumberofSpins
			{
				get {return _jackpotNumberofSpins; }
			}

			/// <summary>
			/// Every scalar key falls back to 0, false or null, so the field initializers only
			/// apply before the first Update. The result order, prizes and jackpot prizes are
			/// rebuilt each time.
			/// </summary>
			public void Update (JSONNode data)
			{
				_unlockedAtGlobalLevel =  data.GetInt(UNLOCKED_KEY, 0);
				_spinPrice =  data.GetInt(SPIN_PRICE_KEY, 0);
				_specialPrizeProbability = data.GetInt(SPECIAL_PROBABILITY_KEY, 0);
				_diamondViewDefaultEndDate = ParseDateTime(data.GetString (DEFAULT_END_DATE_KEY, null));
				_defaultUserSpendPrice = data.GetFloat(DEFAULT_USER_SPEND_PRICE, 0);
				_diamondWheelEnabled = data.GetBoolean(DIAMOND_WHEEL_ENABLED_KEY, false);
				_jackpotNumberofSpins = data.GetInt(JACKPOT_NUMBER_OF_SPINS, 0);
				
				// Each character of this string is one entry in the result order and is converted
				// on its own by GetItemValueFromString. A string like "lhh" gives Low, High, High.
				string prizeResultString = data.GetString(PRIZE_RESULTS_KEY, null); 

				_prizeResults = new System.Collections.Generic.List<Settings.AdSpin.ItemValue>();

				for (int index = 0; index < prizeResultString.Length; index++)
				{
					_prizeResults.Add(GetItemValueFromString(prizeResultString[index].ToString()));
				}

				JSONArray prizeJsonArray = data.GetCollection(PRIZES_KEY, null);
				_prizes = new System.Collections.Generic.List<Settings.AdSpin.Prize>();
				
				foreach (JSONNode value in prizeJsonArray)
				{
					_prizes.Add(new Settings.AdSpin.Prize() 
					{
						type = EnumUtils.ParseEnum<RewardId> (value.GetString (PRIZE_TYPE_KEY, null)), 
						quantity = value.GetInt (PRIZE_QUANTITY_KEY, 0), 
						itemValue = GetItemValueFromString(value.GetString(PRIZE_VALUE_KEY, null))
					});
				}
				
				JSONArray jackpotPrizesJsonArray = data.GetCollection(JACKPOT_PRIZES_KEY, null);
				_jackpotPrizes = new System.Collections.Generic.List<Settings.AdSpin.Prize>();
				
				foreach (JSONNode value in jackpotPrizesJsonArray)
				{
					// Unlike AdSpin, the configured jackpot quantity is multiplied by 60 here, so
					// a config value of 5 is stored as 300.
					Settings.AdSpin.Prize prize = new Settings.AdSpin.Prize()
					{
						type = EnumUtils.ParseEnum<RewardId> (value.GetString (PRIZE_TYPE_KEY, null)),
						quantity = value.GetInt (PRIZE_QUANTITY_KEY, 0) * 60,
						isEnabled = value.GetBoolean(JACKPOT_IS_ENABLED_KEY, true),
						minimumLevel = value.GetInt(MINIMUM_LEVEL_KEY, 0)
					};
					
					_jackpotPrizes.Add(prize);
				}
			}

			/// <summary>
			/// Same rule as AdSpin.UpdateJackpotPrizesBasedOnLevel: it only disables jackpot prizes
			/// above the current level and never re-enables them.
			/// </summary>
			public void UpdateJackpotPrizesBasedOnLevel(Progress currentLevel)
			{
				foreach(Settings.AdSpin.Prize prize in _jackpotPrizes)
				{
					if(new Progress(prize.minimumLevel) > currentLevel)
					{
						prize.isEnabled = false;
					}
				}
			}

			/// <summary>
			/// Picks uniformly among prizes of the requested tier and returns the pick's index in
			/// the full prize list. If no prize has that tier, it logs and draws from all prizes
			/// instead.
			/// </summary>
			public int GetRandomPrizeIndexFromValue(Settings.AdSpin.ItemValue itemValue)
			{
				System.Collections.Generic.List<Settings.AdSpin.Prize> tmpList = _prizes.FindAll(o => o.itemValue == itemValue);

				if(tmpList.Count < 1)
				{
					tmpList = _prizes;
					Log.Error ("DIAMOND SPIN : UNABLE TO FIND PRIZE USING CONFIG VALUES", string.Empty);
				}

				Settings.AdSpin.Prize tmpPrize = tmpList[UnityEngine.Random.Range(0, tmpList.Count)];
				
				// IndexOf finds the same object that was drawn, because Prize does not override
				// Equals and the filtered list holds references from _prizes.
				return _prizes.IndexOf(tmpPrize);
			}
			
			public Settings.AdSpin.Prize GetJackpotPrizeFromIndex(int index)
			{
				Settings.AdSpin.Prize result = null;
				
				if( index < _jackpotPrizes.Count && index >= 0 )
				{
					result = _jackpotPrizes[index];
				}
				
				return result;
			}
			
			public int GetRandomJackpotIndex()
			{
				int index = 0;
				
				System.Collections.Generic.List<int> tmpList = new System.Collections.Generic.List<int>();
				
				for(int i = 0; i < _jackpotPrizes.Count; i++)
				{
					if(_jackpotPrizes[i].isEnabled)
					{
						tmpList.Add(i);
					}
				}
				
				if(tmpList.Count > 0)
				{
					index = tmpList[UnityEngine.Random.Range(0, tmpList.Count)];
				}
				
				return index;
			}

			/// <summary>
			/// Same parsing as Settings.ParseDateTime: append "Z", parse as UTC with the fixed
			/// format, and return UTC.
			/// </summary>
			private System.DateTime ParseDateTime(string dateTimeString)
			{
				return System.DateTime.ParseExact(dateTimeString+"Z", "yyyy/M/d H:mK", CultureInfo.InvariantCulture).ToUniversalTime();
			}

			/// <summary>
			/// Matching ignores case: "l" gives Low, "h" gives High, "vh" gives VeryHigh, and any
			/// other string gives High.
			/// </summary>
			private Settings.AdSpin.ItemValue GetItemValueFromString(string valueString)
			{
				Settings.AdSpin.ItemValue tmpValue = Settings.AdSpin.ItemValue.High;

				switch(valueString.ToLower())
				{
				case "l":
					tmpValue = Settings.AdSpin.ItemValue.Low;
					break;
				case "h":
					tmpValue = Settings.AdSpin.ItemValue.High;
					break;
				case "vh":
					tmpValue = Settings.AdSpin.ItemValue.VeryHigh;
					break;
				}

				return tmpValue;
			}
		}
		
		/// <summary>
		/// List of epilogue characters, each tied to a collection id. Update refreshes the list in
		/// place.
		/// </summary>
		public class EpilogueArtGallery : IUpdateable
		{
			private const string CHARACTERS_KEY = "characters";
			private const string CHARACTER_ID_KEY = "id";
			private const string COLLECTION_ID_KEY = "collection";
			
			public EpilogueArtGallery()
			{
			}
			
			public System.Collections.Generic.List<EpilogueCharacter> characters { get; set; }
			
			public void Update(JSONNode data)
			{
				// The list is created lazily because the constructor leaves it null. Once created,
				// the same instance is cleared and reused on each update.
				if (characters == null) {
					characters = new System.Collections.Generic.List<EpilogueCharacter> ();
				}
				
				characters.Clear();
				
				JSONArray characterJsonArray = data.GetCollection (CHARACTERS_KEY, null);
				
				foreach (JSONNode value in characterJsonArray) {
					characters.Add(new EpilogueCharacter (
						value.GetString (CHARACTER_ID_KEY, null),
						value.GetString (COLLECTION_ID_KEY, null)
					));
				}
			}
		}

		/// <summary>
		/// Immutable by convention only. Both values come from the constructor, but the setters are
		/// public.
		/// </summary>
		public class EpilogueCharacter
		{
			public EpilogueCharacter(string _id, string _collectionId)
			{
				id = _id;
				collectionId = _collectionId;
			}

			public string id { get; set; }

			public string collectionId { get; set; }
		}

		/// <summary>
		/// Settings for the buyer tutorials (bucks, lives, pre-game, in-game and post-game boosts),
		/// along with tracking ids and event-name constants used by other code. The enabled flags
		/// combine the config value with IsNewUser.
		/// </summary>
		public class BuyerTutorials : IUpdateable
		{
			private const string BUCKS_TUTORIAL_KEY = "bucksTutorial";
			private const string BUCKS_TUTORIAL_ACTIVATION_LEVEL = "activationLevel";
			private const string BUCKS_TUTORIAL_DEACTIVATION_LEVEL = "deactivationLevel";
			private const string BUCKS_TUTORIAL_GIFT_AMOUNT = "giftAmount";
			private const string LIVES_TUTORIAL_KEY = "livesTutorial";
			private const string POST_GAME_BOOSTS_TUTORIAL_KEY = "postBoostTutorial";
			private const string POST_GAME_BOOSTS_EXTRA_MOVES_KEY = "numberOfExtraMoves";
			private const string PRE_GAME_BOOSTS_TUTORIAL_KEY = "preBoostTutorial";
			private const string BOOSTS_NUMBER_KEY = "numberOfFreeBoosts";
			private const string IN_GAME_BOOSTS_TUTORIAL_KEY = "inGameBoostTutorial";
			private const string ENABLED_KEY = "enabled";

			public const string GIFTED_BUCKS = "giftedBucks";
			public const string STARTED_BUCKS = "startedBucks";
			public const string NEW_USER = "newUser";

			/// <summary>
			/// The bucks tutorial uses consecutive ids 971 to 973 for its steps, with 970 as the
			/// start and 975 as the end.
			/// </summary>
			public const int BUCKS_START_TRACK_ID = 970;
			public const int BUCKS_TUTORIAL_STEP_ONE = 971;
			public const int BUCKS_TUTORIAL_STEP_TWO = 972;
			public const int BUCKS_TUTORIAL_STEP_THREE = 973;
			public const int BUCKS_TUTORIALS_END_ID = 975;

			public const string BUYER_TUTORIAL_BUCKS_START = "Buyer_tutorial_bucks_start";
			public const string BUYER_TUTORIAL_BUCKS_STEP_NUMBER = "Buyer_tutorial_bucks_step_number";
			public const string BUYER_TUTORIAL_BUCKS_END = "Buyer_tutorial_bucks_end";

			public const int LIVES_START_TRACK_ID_ADDITION = 70;
			public const int LIVES_STEP_TRACK_ID_ADDITION = 71;
			public const int LIVES_END_TRACK_ID_ADDITION = 75;

			public const string BUYER_TUTORIAL_LIVES_START = "Buyer_tutorial_lives_start";
			public const string BUYER_TUTORIAL_LIVES_STEP_ONE = "Buyer_tutorial_lives_step_1";
			public const string BUYER_TUTORIAL_LIVES_END = "Buyer_tutorial_lives_end";

			public const string EXTRA_MOVES_TUTORIAL_SEEN = "tutorialFinger";
			public const int MOVES_START_TRACK_ID_ADDITION = 40;
			public const int MOVES_END_TRACK_ID_ADDITION = 45;

			public const string BUYER_TUTORIAL_MOVES_START = "Buyer_tutorial_moves_start";
			public const string BUYER_TUTORIAL_MOVES_END = "Buyer_tutorial_moves_end";

			public const int PRE_GAME_START_TRACK_ID_ADDITION = -30;
			public const int PRE_GAME_INTERMEDIATE_STEP_ONE_TRACK_ID_ADDITION = -29;
			public const int PRE_GAME_INTERMEDIATE_STEP_TWO_TRACK_ID_ADDITION = -28;
			public const int PRE_GAME_END_TRACK_ID_ADDITION = -25;

			/// <summary>
			/// {0} is a placeholder to fill with string.Format, giving one event name per pre-game
			/// boost.
			/// </summary>
			public const string BUYER_TUTORIAL_PRE_GAME_START = "Buyer_tutorial_{0}_start";
			public const string BUYER_TUTORIAL_PRE_GAME_STEP_NUMBER = "Buyer_tutorial_{0}_step_number";
			public const string BUYER_TUTORIAL_PRE_GAME_END = "Buyer_tutorial_{0}_end";

			private int _bucksActivateLevel;
			private int _bucksDeactivateLevel;
			private int _bucksGiftAmount;
			private bool _bucksTutorialEnabled;

			private bool _livesTutorialEnabled;

			private bool _postBoostTutorialEnabled;
			private int _postBoostTutorialExtraMoves;

			private bool _preBoostTutorialEnabled;
			private int _numberOfFreePreBoosts;

			private bool _inGameBoostTutorialEnabled;
			private int _numberOfFreeInGameBoosts;

			public int bucksActivateLevel
			{
				get{ return _bucksActivateLevel; }
			}

			public int bucksDeactivateLevel
			{
				get{ return _bucksDeactivateLevel;}
			}

			public int bucksGiftAmount
			{
				get{ return _bucksGiftAmount; }
			}

			/// <summary>
			/// IsNewUser returns true, so each enabled flag currently equals its configured value.
			/// </summary>
			public bool bucksTutorialEnabled
			{
				get{ return _bucksTutorialEnabled && IsNewUser(); }
			}

			public bool livesTutorialEnabled
			{
				get{ return _livesTutorialEnabled && IsNewUser(); }
			}

			public bool postBoostTutorialEnabled
			{
				get{ return _postBoostTutorialEnabled && IsNewUser(); }
			}

			public int postBoostTutorialExtraMoves
			{
				get{ return _postBoostTutorialExtraMoves; }
			}

			public bool preBoostTutorialEnabled
			{
				get{ return _preBoostTutorialEnabled && IsNewUser(); }
			}

			public int numberOfFreePreBoosts
			{
				get{ return _numberOfFreePreBoosts; }
			}

			public bool inGameBoostTutorialEnabled
			{
				get{ return _inGameBoostTutorialEnabled && IsNewUser(); }
			}

			public int numberOfFreeInGameBoosts
			{
				get{ return _numberOfFreeInGameBoosts; }
			}

			/// <summary>
			/// Each tutorial lives in its own sub-object. Defaults apply only to missing keys
			/// inside those sub-objects: activation 10, deactivation 50 and 5 extra moves, with
			/// everything else false or 0.
			/// </summary>
			public void Update (JSONNode data)
			{
				JSONNode bucksTutorial = data.GetNode(BUCKS_TUTORIAL_KEY, null);
				_bucksActivateLevel = bucksTutorial.GetInt(BUCKS_TUTORIAL_ACTIVATION_LEVEL, 10);
				_bucksDeactivateLevel = bucksTutorial.GetInt(BUCKS_TUTORIAL_DEACTIVATION_LEVEL, 50);
				_bucksGiftAmount = bucksTutorial.GetInt(BUCKS_TUTORIAL_GIFT_AMOUNT, 0);
				_bucksTutorialEnabled = bucksTutorial.GetBoolean(ENABLED_KEY, false);

				JSONNode livesTutorial = data.GetNode(LIVES_TUTORIAL_KEY, null);
				_livesTutorialEnabled = livesTutorial.GetBoolean(ENABLED_KEY, false);

				JSONNode postBoostTutorial = data.GetNode(POST_GAME_BOOSTS_TUTORIAL_KEY, null);
				_postBoostTutorialEnabled = postBoostTutorial.GetBoolean(ENABLED_KEY, false);
				_postBoostTutorialExtraMoves = postBoostTutorial.GetInt(POST_GAME_BOOSTS_EXTRA_MOVES_KEY, 5);

				JSONNode preBoostTutorial = data.GetNode(PRE_GAME_BOOSTS_TUTORIAL_KEY, null);
				_preBoostTutorialEnabled = preBoostTutorial.GetBoolean(ENABLED_KEY, false);
				_numberOfFreePreBoosts = preBoostTutorial.GetInt(BOOSTS_NUMBER_KEY, 0);

				JSONNode inGameBoostTutorial = data.GetNode(IN_GAME_BOOSTS_TUTORIAL_KEY, null);
				_inGameBoostTutorialEnabled = inGameBoostTutorial.GetBoolean(ENABLED_KEY, false);
				_numberOfFreeInGameBoosts = inGameBoostTutorial.GetInt(BOOSTS_NUMBER_KEY, 0);
			}

			private bool IsNewUser()
			{
				return true;
			}
		}

		/// <summary>
		/// Maps deep-link codes to an action and a quantity. Update rebuilds the list from the
		/// values of a JSON object.
		/// </summary>
		public class DeepLinks : IUpdateable
		{
			public DeepLinks()
			{
				entries = new System.Collections.Generic.List<Entry>();
			}
			
			public enum Action
			{
				None,
				UnlimitedLives,
				Currency,
			}

			public System.Collections.Generic.List<Entry> entries { get; set; }

			public void Update(JSONNode data)
			{
				entries.Clear();
				foreach (var keyValuePair in data.AsDictionary())
				{
					var entry = new Entry();
					entry.Update(keyValuePair.Value);
					entries.Add(entry);
				}
			}

			/// <summary>
			/// Linear search returning the first entry with an exactly equal code (ordinal,
			/// case-sensitive), or null when none matches.
			/// </summary>
			public Entry GetEntry(string code)
			{
				Entry entry = null;
				foreach(var e in entries)
				{
					if(e.code == code)
					{
						entry = e;
						break;
					}
				}
				return entry;
			}

			public class Entry
			{
				private const string CODE_KEY = "code";
				private const string ACTION_KEY = "action";
				private const string QUANTITY_KEY = "quantity";

				public Entry(){}

				public string code { get; set;}

				public Action action { get; set;}

				public int quantity { get; set;}

				public void Update(JSONNode data)
				{
					code = data.GetString(CODE_KEY, string.Empty);
					// When the key is absent the fallback is the string "None", so ParseEnum
					// yields Action.None. The result for unknown names depends on
					// EnumUtils.ParseEnum.
					action = EnumUtils.ParseEnum<Action>(data.GetString(ACTION_KEY, Action.None.ToString()));
					quantity = data.GetInt(QUANTITY_KEY, 0);
				}
			}
		}

		/// <summary>
		/// Timing and reward for login prompts. Update falls back to its own literals (30, 10, 3,
		/// 100) rather than to current values.
		/// </summary>
		public class FacebookLogin
		{
			private const string AFTER_LEVEL_KEY = "afterLevel";
			private const string REPEAT_AMOUNT_KEY = "repeatAmount";
			private const string REPEAT_LEVEL_INTERVAL_KEY = "repeatLevelInterval";
			private const string CURRENCY_REWARD_KEY = "currencyReward";

			public FacebookLogin()
			{
			}
			
			public int afterLevel { get; set; }
			public int repeatLevelInterval { get; set; }
			public int repeatAmount { get; set; }
			public int currencyReward { get; set; }

			public void Update(JSONNode data)
			{
				afterLevel = data.GetInt(AFTER_LEVEL_KEY, 30);
				repeatLevelInterval = data.GetInt(REPEAT_LEVEL_INTERVAL_KEY, 10);
				repeatAmount = data.GetInt(REPEAT_AMOUNT_KEY, 3);
				currencyReward = data.GetInt(CURRENCY_REWARD_KEY, 100);
			}
		}

		/// <summary>
		/// Same pattern as FacebookLogin without a repeat amount. Absent keys reset to 30, 10 and
		/// 100.
		/// </summary>
		public class FacebookInvite
		{
			private const string AFTER_LEVEL_KEY = "afterLevel";
			private const string REPEAT_LEVEL_INTERVAL_KEY = "repeatLevelInterval";
			private const string CURRENCY_REWARD_KEY = "currencyReward";

			public FacebookInvite()
			{}

			public int afterLevel { get; set; }
			public int repeatLevelInterval { get; set; }
			public int currencyReward { get; set; }

			public void Update(JSONNode data)
			{
				afterLevel = data.GetInt(AFTER_LEVEL_KEY, 30);
				repeatLevelInterval = data.GetInt(REPEAT_LEVEL_INTERVAL_KEY, 10);
				currencyReward = data.GetInt(CURRENCY_REWARD_KEY, 100);
			}
		}
	}
}
