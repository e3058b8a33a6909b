/*
 * Keeps the player's saved state in properties and nested section objects, and converts it to and
 * from JSON in two layers. ExportToNetwork and ReadExtraNetworkKeys cover the synced keys.
 * ExportLocal starts from the network export and appends the device-only keys, and UpdateLocal
 * reads both sets back, calling ReadNetworkKeys first. Most scalar reads fall back to the
 * property's current value, so the constructor's values act as defaults for keys a save lacks.
 * Stars, crash history and boost stock sit in private fields reached through methods, and the
 * static Read and Export helpers convert lists and dictionaries.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Foundation.Json.Mutable;

namespace Alsanor.Futurama
{
	/// <summary>
	/// The player's saved data. ExportToNetwork holds what is synced and merged by
	/// UserDataMergeHandler (scores, stars, progress, markers, collections, ship, art gallery);
	/// ExportLocal adds everything kept on the device only. The keys are the ones the user data
	/// migrations write, so a migrated file reads back with UpdateLocal.
	/// </summary>
	public partial class User : UserBase, IUser
	{
		//Network keys
		public const string KEY_LEVEL_STARS = "levelStars";
		/// <summary>
		/// Each value is the JSON key under which its section is saved; changing one makes existing
		/// saves read as missing for that section.
		/// </summary>
		public const string KEY_PROGRESS_MARKERS = "progressMarkers";
		public const string KEY_COLLECTIONS = "collections";
		public const string KEY_SHIP = "ship";
		public const string KEY_RECEIVED_FACEBOOK_LOGIN_REWARD = "recievedFacebookLoginReward";
		public const string KEY_ART_GALLERY_CHARACTERS = "artGalleryCharacters";
		//Local keys
		public const string KEY_ETAG = "etag";
		public const string KEY_EVENTS = "events";
		public const string KEY_CARD_OFFERS = "cardOffers";
		public const string KEY_DAILY_BUCKS = "dailyBucks";
		public const string KEY_OFFER_HISTORY = "offerHistory";
		public const string KEY_OFFER_BUNDLE_ID = "offerBundleId";
		public const string KEY_BOOSTS = "boosts";
		public const string KEY_UNLIMITED_BOOST_END = "unlimitedBoostEnd";
		public const string KEY_UNLIMITED_BOOST_PREVIOUS = "unlimitedBoostPrevious";
		public const string KEY_CASCADE_HISTORY = "cascadeHistory";
		public const string KEY_MOVES_HISTORY = "movesHistory";
		public const string KEY_CRASH_HISTORY = "crashHistory";
		public const string KEY_ACTIVATED_DEEP_LINKS = "activatedDeepLinks";

		/// <summary>
		/// Lengths of the rolling histories: cascades of the last 10 moves, possible moves of the
		/// last 3 turns (as the smart refill reads them) and the last 3 sessions for crashes.
		/// </summary>
		private const int CASCADE_HISTORY_LENGTH = 10;
		private const int MOVES_HISTORY_LENGTH = 3;
		private const int CRASH_HISTORY_LENGTH = 3;
		/// <summary>
		/// Used by GetMaxStarsForWorld: a world of 12 levels has 12 × 3 = 36 stars to earn.
		/// </summary>
		private const int STARS_PER_LEVEL = 3;

		/// <summary>
		/// The outer index is the world and the inner index is the level; each value is the best
		/// star count, and SetStars grows the lists on demand.
		/// </summary>
		private List<List<int>> _levelStars = new List<List<int>>();
		/// <summary>
		/// Holds one entry per boost type that GetBoostData has touched or that a save contained;
		/// each entry is exported under the boost's enum name.
		/// </summary>
		private Dictionary<BoostType, BoostData> _boosts = new Dictionary<BoostType, BoostData>();
		/// <summary>
		/// Kept oldest first, with at most CRASH_HISTORY_LENGTH entries after each
		/// AddCrashHistoryEntry.
		/// </summary>
		private List<bool> _crashHistory = new List<bool>();

		/// <summary>
		/// These values are what a new player starts with. UpdateLocal passes current values as
		/// fallbacks, so they are also what a save missing those keys yields.
		/// </summary>
		public User()
		{
			lives = 0;
			diamondJackpotRewardIndex = -1;
			adSpinJackpotRewardIndex = -1;
			hasSound = true;
			hasMusic = true;
			hasFullLivesNotification = true;
			hasReminderNotifications = true;
			hasNewLevelsAvailableNotification = true;
			hasTwitcherNotifications = true;
			hasStoryEnabled = true;
			showRateUsScreen = true;
			shouldShowPostLevelWindows = true;
			language = LocalizationService.NO_LANGUAGE_SET;
			// unlimitedBoostActive starts empty and is never filled from a save.
			unlimitedBoostActive = new Dictionary<BoostType, bool>();
			unlimitedBoostEndTimes = new Dictionary<BoostType, int>();
			unlimitedBoostPreviousTimes = new Dictionary<BoostType, int>();
			cascadeHistory = new List<int>();
			movesHistory = new List<int>();
			// The nested sections are created here so UpdateLocal and ReadExtraNetworkKeys can
			// call Update on them without null checks.
			progressMarkers = new ProgressMarkers();
			events = new Events();
			cardOffers = new CardOffers();
			offerHistory = new Dictionary<string, int>();
			activatedDeepLinks = new List<string>();
			collectionsData = new CollectionsData();
			shipData = new ShipData();
			unlockedArtGalleryCharacters = new List<string>();
			dailyBucks = new DailyBucks();
		}

		public int currency { get; set; }
		public bool didStartLevel { get; set; }
		public int lives { get; set; }
		public int nextLifeAt { get; set; }
		public int nextAdSpinAt { get; set; }
		public int diamondWheelRewardIndex { get; set; }
		public int numberOfDiamondSpins { get; set; }
		public int numberOfAdSpins { get; set; }
		public int diamondJackpotRewardIndex { get; set; }
		public int adSpinJackpotRewardIndex { get; set; }
		public bool boughtCurrencySuccessful { get; set; }
		public bool hasUsedAdSpin { get; set; }
		public bool hasUsedCashSpin { get; set; }
		public int unlimitedLivesEnd { get; set; }
		/// <summary>
		/// Set for the running level by the pregame boost screen; not saved.
		/// </summary>
		public Dictionary<BoostType, bool> unlimitedBoostActive { get; set; }
		/// <summary>
		/// Keyed by boost type and saved under KEY_UNLIMITED_BOOST_END with enum names as keys.
		/// </summary>
		public Dictionary<BoostType, int> unlimitedBoostEndTimes { get; set; }
		public Dictionary<BoostType, int> unlimitedBoostPreviousTimes { get; set; }
		public int unlimitedLivesLast { get; set; }
		public int lastMatchAt { get; set; }
		public bool hasReceivedInitialCurrency { get; set; }
		public bool hasSound { get; set; }
		public bool hasMusic { get; set; }
		public bool hasDownloadWIFIOnly { get; set; }
		public bool hasLowPowerMode { get; set; }
		public bool hasFullLivesNotification { get; set; }
		public bool hasReminderNotifications { get; set; }
		public bool hasNewLevelsAvailableNotification { get; set; }
		public bool hasTwitcherNotifications { get; set; }
		public bool isStarsNew { get; set; }
		public string language { get; set; }
		public bool hasStoryEnabled { get; set; }
		/// <summary>
		/// Kept for the running session only; not saved.
		/// </summary>
		public bool hasSeenShutDownWarningThisSession { get; set; }
		public int seenWarningCount { get; set; }
		public int seenShutdownCount { get; set; }
		/// <summary>
		/// Rolling lists, oldest first, trimmed to their length by AddToHistory; only UpdateLocal
		/// replaces them.
		/// </summary>
		public List<int> cascadeHistory { get; private set; }
		public List<int> movesHistory { get; private set; }
		public string ratedVersion { get; set; }
		public int askToRateUsAfterLevel { get; set; }
		public bool showRateUsScreen { get; set; }
		public int showedFacebookLoginPopupAmount { get; set; }
		public int askToFacebookLoginAfterLevel { get; set; }
		public int askForFacebookInviteAfterLevel { get; set; }
		public bool recievedFacebookLoginReward { get; set; }
		public bool shouldShowPostLevelWindows { get; set; }
		public ProgressMarkers progressMarkers { get; private set; }
		public Events events { get; private set; }
		public CardOffers cardOffers { get; set; }
		public Dictionary<string, int> offerHistory { get; private set; }
		public string offerBundleId { get; set; }
		public string eTag { get; set; }
		public int starterPackUnlockTime { get; set; }
		public bool hasBoughtStarterPack { get; set; }
		public List<string> activatedDeepLinks { get; private set; }
		public CollectionsData collectionsData { get; private set; }
		public ShipData shipData { get; private set; }
		public List<string> unlockedArtGalleryCharacters { get; set; }
		public DailyBucks dailyBucks { get; set; }

		public void AddCascadeToHistory(int cascadeAmount)
		{
			// With 10 entries already stored, adding an eleventh drops the oldest, so after this
			// call the list holds at most the latest 10 cascades.
			AddToHistory(cascadeHistory, cascadeAmount, CASCADE_HISTORY_LENGTH);
		}

		public void AddMovesToHistory(int moveAmount)
		{
			// Only the latest 3 move counts are kept: [4,6,5] plus 7 gives [6,5,7].
			AddToHistory(movesHistory, moveAmount, MOVES_HISTORY_LENGTH);
		}

		/// <summary>
		/// Back to a player who has played nothing: scores, stars, attempts, progress and markers
		/// are cleared; currency, lives, boosts and settings stay.
		/// </summary>
		public void ResetProgressData()
		{
			Reset();
			// Stars are cleared outright rather than per world, so GetStars returns 0 for every
			// level afterwards.
			_levelStars.Clear();
			progressMarkers.Reset();
			isMaxLevelNew = false;
			isStarsNew = false;
			didStartLevel = false;
		}

		public void UpdateLocal(JSONNode data)
		{
			// Network keys are read from the same node because ExportLocal writes them into the
			// local file too.
			ReadNetworkKeys(data);

			// Unlike most keys, a missing etag or offer bundle id gives null instead of keeping
			// the current value.
			eTag = data.GetString(KEY_ETAG, null);
			currency = data.GetInt("currency", currency);
			didStartLevel = data.GetBoolean("didStartLevel", didStartLevel);
			lives = data.GetInt("lives", lives);
			nextLifeAt = data.GetInt("nextLifeAt", nextLifeAt);
			nextAdSpinAt = data.GetInt("nextAdSpinAt", nextAdSpinAt);
			// Some saved key names differ from the property names (diamondWheelPrizeIndex,
			// numberOfDiamondWheelSpins, showedFacbebookLoginAmount). ExportLocal uses the same
			// strings, so both sides must change together or saved values stop loading.
			diamondWheelRewardIndex = data.GetInt("diamondWheelPrizeIndex", diamondWheelRewardIndex);
			numberOfDiamondSpins = data.GetInt("numberOfDiamondWheelSpins", numberOfDiamondSpins);
			numberOfAdSpins = data.GetInt("numberOfAdWheelSpins", numberOfAdSpins);
			diamondJackpotRewardIndex = data.GetInt("diamondJackpotRewardIndex", diamondJackpotRewardIndex);
			adSpinJackpotRewardIndex = data.GetInt("adSpinJackpotRewardIndex", adSpinJackpotRewardIndex);
			boughtCurrencySuccessful = data.GetBoolean("boughtCurrencySuccessful", boughtCurrencySuccessful);
			hasUsedAdSpin = data.GetBoolean("hasUsedAdSpin", hasUsedAdSpin);
			hasUsedCashSpin = data.GetBoolean("hasUsedCashSpin", hasUsedCashSpin);
			unlimitedLivesEnd = data.GetInt("unlimitedLivesEnd", unlimitedLivesEnd);
			unlimitedLivesLast = data.GetInt("unlimitedLivesLast", unlimitedLivesLast);
			// Whole collections are replaced, not merged: a missing key leaves an empty dictionary
			// or list, not the previous contents.
			unlimitedBoostEndTimes = ReadBoostDictionary(data.GetDictionary(KEY_UNLIMITED_BOOST_END), node => node.AsInt());
			unlimitedBoostPreviousTimes = ReadBoostDictionary(data.GetDictionary(KEY_UNLIMITED_BOOST_PREVIOUS), node => node.AsInt());
			lastMatchAt = data.GetInt("lastMatchAt", lastMatchAt);
			hasReceivedInitialCurrency = data.GetBoolean("hasReceivedInitialCurrency", hasReceivedInitialCurrency);
			hasSound = data.GetBoolean("hasSound", hasSound);
			hasMusic = data.GetBoolean("hasMusic", hasMusic);
			hasDownloadWIFIOnly = data.GetBoolean("hasDownloadWIFIOnly", hasDownloadWIFIOnly);
			hasLowPowerMode = data.GetBoolean("hasLowPowerMode", hasLowPowerMode);
			hasFullLivesNotification = data.GetBoolean("hasFullLivesNotification", hasFullLivesNotification);
			hasReminderNotifications = data.GetBoolean("hasReminderNotifications", hasReminderNotifications);
			hasNewLevelsAvailableNotification = data.GetBoolean("hasNewLevelsAvailableNotification", hasNewLevelsAvailableNotification);
			hasTwitcherNotifications = data.GetBoolean("hasTwitcherNotifications", hasTwitcherNotifications);
			isMaxLevelNew = data.GetBoolean("isMaxLevelNew", isMaxLevelNew);
			isStarsNew = data.GetBoolean("isStarsNew", isStarsNew);
			language = data.GetString("language", language);
			hasStoryEnabled = data.GetBoolean("hasStoryEnabled", hasStoryEnabled);
			seenWarningCount = data.GetInt("seenWarningCount", seenWarningCount);
			seenShutdownCount = data.GetInt("seenShutdownCount", seenShutdownCount);
			cascadeHistory = ReadList(data.GetCollection(KEY_CASCADE_HISTORY), node => node.AsInt());
			movesHistory = ReadList(data.GetCollection(KEY_MOVES_HISTORY), node => node.AsInt());
			// An element counts as true only when its text is exactly "true"; anything else reads
			// as false.
			_crashHistory = ReadList(data.GetCollection(KEY_CRASH_HISTORY), node => node.ToString() == "true");
			ratedVersion = data.GetString("ratedVersion", ratedVersion);
			askToRateUsAfterLevel = data.GetInt("askToRateUsAfterLevel", askToRateUsAfterLevel);
			showRateUsScreen = data.GetBoolean("showRateUsScreen", showRateUsScreen);
			showedFacebookLoginPopupAmount = data.GetInt("showedFacbebookLoginAmount", showedFacebookLoginPopupAmount);
			askToFacebookLoginAfterLevel = data.GetInt("askToFacebookLoginAfterLevel", askToFacebookLoginAfterLevel);
			askForFacebookInviteAfterLevel = data.GetInt("askForFacebookInviteAfterLevel", askForFacebookInviteAfterLevel);
			shouldShowPostLevelWindows = data.GetBoolean("shouldShowPostLevelWindows", shouldShowPostLevelWindows);
			// events and dailyBucks are refilled in place, so references to those objects held
			// elsewhere see the new values.
			events.Update(data.GetNode(KEY_EVENTS));
			cardOffers.Update(data.GetNode(KEY_CARD_OFFERS));
			dailyBucks.Update(data.GetNode(KEY_DAILY_BUCKS));
			offerHistory = ReadDictionary(data.GetDictionary(KEY_OFFER_HISTORY), node => node.AsInt());
			offerBundleId = data.GetString(KEY_OFFER_BUNDLE_ID, null);
			starterPackUnlockTime = data.GetInt("starterPackUnlockTime", starterPackUnlockTime);
			hasBoughtStarterPack = data.GetBoolean("hasBoughtStarterPack", hasBoughtStarterPack);
			activatedDeepLinks = ReadList(data.GetCollection(KEY_ACTIVATED_DEEP_LINKS), node => node.AsString());

			// Clearing first drops boosts that the save does not contain; GetBoostData then
			// recreates an entry for each saved type before its Update runs.
			_boosts.Clear();
			// The identity read passes each boost's raw node through and leaves its parsing to
			// BoostData.Update.
			foreach (var entry in ReadBoostDictionary(data.GetDictionary(KEY_BOOSTS), node => node))
			{
				GetBoostData(entry.Key).Update(entry.Value);
			}
		}

		public JSONNode ExportLocal()
		{
			// Starting from the network export makes the local file a superset, so
			// ExportToNetwork's keys never need listing twice.
			var dict = ExportToNetwork();

			dict.Add(KEY_ETAG, eTag);
			dict.Add("currency", currency);
			dict.Add("didStartLevel", didStartLevel);
			dict.Add("lives", lives);
			dict.Add("nextLifeAt", nextLifeAt);
			dict.Add("nextAdSpinAt", nextAdSpinAt);
			dict.Add("diamondWheelPrizeIndex", diamondWheelRewardIndex);
			dict.Add("numberOfDiamondWheelSpins", numberOfDiamondSpins);
			dict.Add("numberOfAdWheelSpins", numberOfAdSpins);
			dict.Add("diamondJackpotRewardIndex", diamondJackpotRewardIndex);
			dict.Add("adSpinJackpotRewardIndex", adSpinJackpotRewardIndex);
			dict.Add("boughtCurrencySuccessful", boughtCurrencySuccessful);
			dict.Add("hasUsedAdSpin", hasUsedAdSpin);
			dict.Add("hasUsedCashSpin", hasUsedCashSpin);
			dict.Add("unlimitedLivesEnd", unlimitedLivesEnd);
			dict.Add("unlimitedLivesLast", unlimitedLivesLast);
			// value => value keeps the int end times unchanged; only the keys are turned into enum
			// names.
			dict.Add(KEY_UNLIMITED_BOOST_END, ExportBoostDictionary(unlimitedBoostEndTimes, value => value));
			dict.Add(KEY_UNLIMITED_BOOST_PREVIOUS, ExportBoostDictionary(unlimitedBoostPreviousTimes, value => value));
			dict.Add("lastMatchAt", lastMatchAt);
			dict.Add("hasReceivedInitialCurrency", hasReceivedInitialCurrency);
			dict.Add("hasSound", hasSound);
			dict.Add("hasMusic", hasMusic);
			dict.Add("hasDownloadWIFIOnly", hasDownloadWIFIOnly);
			dict.Add("hasLowPowerMode", hasLowPowerMode);
			dict.Add("hasFullLivesNotification", hasFullLivesNotification);
			dict.Add("hasReminderNotifications", hasReminderNotifications);
			dict.Add("hasNewLevelsAvailableNotification", hasNewLevelsAvailableNotification);
			dict.Add("hasTwitcherNotifications", hasTwitcherNotifications);
			dict.Add("isMaxLevelNew", isMaxLevelNew);
			dict.Add("isStarsNew", isStarsNew);
			dict.Add("language", language);
			dict.Add("hasStoryEnabled", hasStoryEnabled);
			dict.Add("seenWarningCount", seenWarningCount);
			dict.Add("seenShutdownCount", seenShutdownCount);
			dict.Add(KEY_CASCADE_HISTORY, cascadeHistory);
			dict.Add(KEY_MOVES_HISTORY, movesHistory);
			dict.Add(KEY_CRASH_HISTORY, _crashHistory);
			dict.Add("ratedVersion", ratedVersion);
			dict.Add("askToRateUsAfterLevel", askToRateUsAfterLevel);
			dict.Add("showRateUsScreen", showRateUsScreen);
			dict.Add("showedFacbebookLoginAmount", showedFacebookLoginPopupAmount);
			dict.Add("askToFacebookLoginAfterLevel", askToFacebookLoginAfterLevel);
			dict.Add("askForFacebookInviteAfterLevel", askForFacebookInviteAfterLevel);
			dict.Add("shouldShowPostLevelWindows", shouldShowPostLevelWindows);
			dict.Add(KEY_EVENTS, events.Export());
			dict.Add(KEY_CARD_OFFERS, cardOffers.Export());
			dict.Add(KEY_DAILY_BUCKS, dailyBucks.Export());
			dict.Add(KEY_OFFER_HISTORY, offerHistory);
			dict.Add(KEY_OFFER_BUNDLE_ID, offerBundleId);
			dict.Add("starterPackUnlockTime", starterPackUnlockTime);
			dict.Add("hasBoughtStarterPack", hasBoughtStarterPack);
			dict.Add(KEY_ACTIVATED_DEEP_LINKS, activatedDeepLinks);
			// Each boost is written with its BoostData's own Export, under the boost's name.
			dict.Add(KEY_BOOSTS, ExportBoostDictionary(_boosts, boost => boost.Export()));

			return dict;
		}

		public override JSONNode ExportToNetwork()
		{
			var dict = base.ExportToNetwork();

			// These six keys are the ones ReadExtraNetworkKeys reads back, so adding a synced key
			// means changing both methods.
			dict.Add(KEY_LEVEL_STARS, _levelStars);
			dict.Add(KEY_PROGRESS_MARKERS, progressMarkers.Export());
			dict.Add(KEY_COLLECTIONS, collectionsData.Export());
			dict.Add(KEY_SHIP, shipData.Export());
			dict.Add(KEY_RECEIVED_FACEBOOK_LOGIN_REWARD, recievedFacebookLoginReward);
			dict.Add(KEY_ART_GALLERY_CHARACTERS, unlockedArtGalleryCharacters);

			return dict;
		}

		/// <summary>
		/// The base merges the server data with the local export through UserDataMergeHandler and
		/// reads its own keys; the merged result also carries the keys read here.
		/// </summary>
		public override JSONNode UpdateNetwork(JSONNode data)
		{
			var merged = base.UpdateNetwork(data);
			// Without this line, stars, markers, collections, ship and art gallery entries from
			// the merge would not reach this object.
			ReadExtraNetworkKeys(merged);
			return merged;
		}

		/// <summary>
		/// Keeps the best star count of a level; true when it went up.
		/// </summary>
		public bool SetStars(int worldIndex, int levelIndex, int stars)
		{
			// The indexing below needs _levelStars to reach worldIndex and that world's list to
			// reach levelIndex, which is why the two Ensure calls come first.
			EnsureWorldEntry(worldIndex, _levelStars);
			EnsureLevelEntry(levelIndex, _levelStars[worldIndex], 0);

			// Equal or lower counts are ignored: with 2 stored, a 3 is stored and sets isStarsNew,
			// while a later 2 or 3 returns false.
			if (stars <= _levelStars[worldIndex][levelIndex])
			{
				return false;
			}

			_levelStars[worldIndex][levelIndex] = stars;
			// isStarsNew is set only when the count rises, is cleared by ResetProgressData and is
			// saved in the local file.
			isStarsNew = true;
			return true;
		}

		public int GetStars(int worldIndex, int levelIndex)
		{
			// Negative or out-of-range indexes read as 0 instead of throwing.
			return worldIndex >= 0 && worldIndex < _levelStars.Count && levelIndex >= 0 && levelIndex < _levelStars[worldIndex].Count
				? _levelStars[worldIndex][levelIndex] : 0;
		}

		/// <summary>
		/// A copy of the stars of every level played in the world.
		/// </summary>
		public List<int> GetStarsForWorld(int index)
		{
			// The copy keeps callers from changing the stored stars; an unknown world gives an
			// empty list.
			return index >= 0 && index < _levelStars.Count ? new List<int>(_levelStars[index]) : new List<int>();
		}

		public int GetTotalStarsForWorld(int worldIndex)
		{
			var total = 0;
			foreach (var stars in GetStarsForWorld(worldIndex))
			{
				total += stars;
			}

			return total;
		}

		public int GetMaxStarsForWorld(int worldIndex)
		{
			// The maximum depends on ProgressHelper's level count, not on how many levels
			// _levelStars holds.
			return ProgressHelper.LevelCountForWorld(worldIndex) * STARS_PER_LEVEL;
		}

		public bool HasMasteredWorld(int worldIndex)
		{
			// With 12 levels, the world counts as mastered once the stored stars add up to 36.
			return GetTotalStarsForWorld(worldIndex) >= GetMaxStarsForWorld(worldIndex);
		}

		/// <summary>
		/// The stock of a boost; a boost never owned gets an empty entry that is saved from then on.
		/// </summary>
		public BoostData GetBoostData(BoostType boostType)
		{
			BoostData boostData;
			if (!_boosts.TryGetValue(boostType, out boostData))
			{
				boostData = new BoostData();
				_boosts[boostType] = boostData;
			}

			return boostData;
		}

		public bool HasCrashedRecently()
		{
			// With a length of 3, this is true when any of the last three recorded entries is a
			// crash.
			return _crashHistory.Contains(true);
		}

		public void AddCrashHistoryEntry(bool hasCrashed)
		{
			_crashHistory.Add(hasCrashed);
			// For example, [false, true, false] plus false becomes [true, false, false]; one more
			// false drops the true, and HasCrashedRecently turns false.
			while (_crashHistory.Count > CRASH_HISTORY_LENGTH)
			{
				_crashHistory.RemoveAt(0);
			}
		}

		public int GetUnlimitedLivesTimeRemaining()
		{
			// Both values are in EpochTime's units: an end of 1000 and a current time of 940 give
			// 60, and an end already passed gives 0.
			return Math.Max(0, unlimitedLivesEnd - Alsanor.ThreadSafe.Time.EpochTime());
		}

		public bool IsUnlimitedLivesActive()
		{
			return GetUnlimitedLivesTimeRemaining() > 0;
		}

		private void ReadNetworkKeys(JSONNode data)
		{
			levelScores = ReadList(data.GetCollection(KEY_LEVEL_SCORES), node => ReadList(node.AsCollection(), level => level.AsInt()));
			levelAttemptsHistory = ReadList(data.GetCollection(KEY_LEVEL_ATTEMPTS_HISTORY), node => node.AsInt());
			// An empty or missing history gets one 0 entry, so the list is never empty after this
			// read.
			if (levelAttemptsHistory.Count == 0)
			{
				levelAttemptsHistory.Add(0);
			}

			companionChargeMultiplier = data.GetFloat(KEY_COMPANION_CHARGE_MULTIPLIER, companionChargeMultiplier);
			// A fresh Progress is made on every read, so nothing from the previous one carries
			// over.
			levelProgress = new Progress();
			levelProgress.Update(data.GetNode(KEY_LEVEL_PROGRESS));
			hardModeActive = data.GetBoolean(KEY_HARDMODE_ACTIVE, hardModeActive);
			// Sharing ReadExtraNetworkKeys makes UpdateLocal and UpdateNetwork read these keys the
			// same way.
			ReadExtraNetworkKeys(data);
		}

		private void ReadExtraNetworkKeys(JSONNode data)
		{
			// Each inner array is one world's star list: [[3,2],[1]] gives world 0 two levels and
			// world 1 one level.
			_levelStars = ReadList(data.GetCollection(KEY_LEVEL_STARS), node => ReadList(node.AsCollection(), level => level.AsInt()));
			progressMarkers.Update(data.GetNode(KEY_PROGRESS_MARKERS));
			collectionsData.Update(data.GetNode(KEY_COLLECTIONS));
			shipData.Update(data.GetNode(KEY_SHIP));
			recievedFacebookLoginReward = data.GetBoolean(KEY_RECEIVED_FACEBOOK_LOGIN_REWARD, recievedFacebookLoginReward);
			unlockedArtGalleryCharacters = ReadList(data.GetCollection(KEY_ART_GALLERY_CHARACTERS), node => node.AsString());
		}

		private static void AddToHistory(List<int> history, int value, int length)
		{
			history.Add(value);
			// A while loop, rather than a single removal, also trims a list that was longer than
			// length when it came from a save.
			while (history.Count > length)
			{
				history.RemoveAt(0);
			}
		}

		/// <summary>
		/// Reads every element of an array; a missing array gives an empty list.
		/// </summary>
		internal static List<T> ReadList<T>(JSONArray array, Func<JSONNode, T> read)
		{
			// Each element goes through read, so nested arrays use a second ReadList inside read,
			// as with level scores and stars.
			var list = new List<T>();
			if (array != null)
			{
				foreach (var node in array)
				{
					list.Add(read(node));
				}
			}

			return list;
		}

		internal static Dictionary<string, T> ReadDictionary<T>(JSONObject dict, Func<JSONNode, T> read)
		{
			var result = new Dictionary<string, T>();
			// A missing object gives an empty dictionary.
			if (dict != null)
			{
				foreach (var entry in dict)
				{
					result[entry.Key] = read(entry.Value);
				}
			}

			return result;
		}

		/// <summary>
		/// Reads a dictionary keyed by enum names (or numbers); unknown keys are skipped.
		/// </summary>
		internal static Dictionary<TKey, T> ReadEnumDictionary<TKey, T>(JSONObject dict, Func<JSONNode, T> read) where TKey : struct
		{
			var result = new Dictionary<TKey, T>();
			foreach (var entry in ReadDictionary(dict, read))
			{
				TKey key;
				// Enum.TryParse ignores case and also accepts numeric strings, so "3" maps to the
				// value 3 even if no name matches it.
				if (Enum.TryParse(entry.Key, true, out key))
				{
					// A later key that parses to the same value, such as "Foo" after "foo",
					// overwrites the earlier entry.
					result[key] = entry.Value;
				}
			}

			return result;
		}

		/// <summary>
		/// Writes an enum-keyed dictionary with the enum names as keys.
		/// </summary>
		internal static Dictionary<string, TOut> ExportEnumDictionary<TKey, TIn, TOut>(IDictionary<TKey, TIn> dict, Func<TIn, TOut> export)
		{
			var result = new Dictionary<string, TOut>();
			foreach (var entry in dict)
			{
				// ToString writes the enum name for a defined value and its number otherwise;
				// ReadEnumDictionary reads both forms back.
				result[entry.Key.ToString()] = export(entry.Value);
			}

			return result;
		}

		private static Dictionary<BoostType, T> ReadBoostDictionary<T>(JSONObject dict, Func<JSONNode, T> read)
		{
			// These boost-typed wrappers spare the call sites from spelling out BoostType.
			return ReadEnumDictionary<BoostType, T>(dict, read);
		}

		private static Dictionary<string, TOut> ExportBoostDictionary<TIn, TOut>(IDictionary<BoostType, TIn> dict, Func<TIn, TOut> export)
		{
			return ExportEnumDictionary(dict, export);
		}
	}
}
