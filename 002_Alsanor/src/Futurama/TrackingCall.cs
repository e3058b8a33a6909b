using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
	/// <summary>
	/// One analytics record. Which sub-records are filled depends on the call id; the others stay
	/// null.
	/// </summary>
	public class TrackingCall
	{
		/// <summary>
		/// Gives strings and dictionaries empty values so callers can add entries without null
		/// checks. The sub-records other than appTracking are left null.
		/// </summary>
		public TrackingCall()
		{
			funnelName = string.Empty;
			currentLevelName = string.Empty;
			transactionData = null;
			itemsBought = new Dictionary<string, int>();
			boostsUsed = new Dictionary<BoostType, int>();
			purchasedBoostsUsed = new Dictionary<BoostType, int>();
            appTracking = new AppTrackingData()
			{
				maxLevelName = string.Empty,
			};
		}
		public class AppTrackingData
		{
			/// <summary>
			/// Creates maxWorldLevel so it is never null on a fresh record.
			/// </summary>
			public AppTrackingData()
			{
				maxWorldLevel = new Progress();
			}
			/// <summary>
			///  config version of startup, used only if case of error
			/// </summary>
			public int configVersion { get; set; }

			/// <summary>
			/// amount of lives before tracking call
			/// </summary>
			public int lives {get; set; }

			/// <summary>
			/// amount of currency (gems) before tracking call
			/// </summary>
			public int currency { get; set; }

			/// <summary>
			/// unused for now
			/// </summary>
			public int reader { get; set; }

			/// <summary>
			/// language of player
			/// </summary>
			public string language { get; set; }

			/// <summary>
			/// global level index of highest level ever reached
			/// </summary>
			public int maxLevel { get; set; }

			/// <summary>
			/// progress of highest level ever reached
			/// </summary>
			public Progress maxWorldLevel { get; set; }

			/// <summary>
			/// name of level with highest level
			/// </summary>
			public string maxLevelName { get; set; }

			/// <summary>
			///  reason for leaving the current level (i.e.  strike or move_limit)
			/// </summary>
			public string reason { get; set; }

			/// <summary>
			/// (Scriptable Balance) adaptive difficulty independent of the level - for answerHitpoints
			/// </summary>
			public float adaptiveDifficultyGlobalModifier {get; set; }

			/// <summary>
			/// (Scriptable Balance) adaptive difficulty level dependant - for all cascade chain events
			/// </summary>
			public float adaptiveDifficultyLevelModifier { get; set; }

			/// <summary>
			/// (Cards) The current progress of the next collection the player might be able to complete
			/// </summary>
			public float collectionProgress { get; set; }
		}

	    public class AdData
	    {
	        /// <summary>
	        /// Says whether the ad shown was a video or an interstitial.
	        /// </summary>
	        public enum AdTypeId
	        {
				Video,
				Interstitial
	        }
			
	        /// <summary>
	        /// Ad lifecycle step being tracked, including the failure outcomes.
	        /// </summary>
	        public enum UserEventId
	        {
	            Start,
	            End,
	            Cancel,
				Error,
				ViewCapReached,
				NoInventory
	        }

			public AdData()
			{
				// Defaults the reward to none, since a reward may not apply.
				rewardType = RewardId.None;
			}

			/// <summary>
			/// The current ad duration
			/// </summary>
			public int currentAdDurationSeconds { get; set; }

			/// <summary>
			/// How long has passed since the last video was watched.
			/// </summary>
			public int timeSinceLastImpression { get; set; }

			/// <summary>
			/// The number of videos left to watch.
			/// </summary>
			public int amountViewsRemaining { get; set; }

			/// <summary>
			/// The number of max views possible in a day.
			/// </summary>
			public int amountViewsMaxPerDay { get; set; }

			/// <summary>
			/// The name of the video provider.
			/// </summary>
			public string provider { get; set; }

			/// <summary>
			/// The ad event id
			/// </summary>
			public AdData.UserEventId userEvent { get; set; }

			/// <summary>
			/// The type of the last ad might be interstitial or video.
			/// </summary>
			public AdTypeId adType { get; set; }

			/// <summary>
			/// unused for now
			/// </summary>
			public RewardId rewardType { get; set; }

			/// <summary>
			/// unused for now
			/// </summary>
			public int rewardAmount { get; set; }

			/// <summary>
			/// ad impression is started from 'Arcade' tab or 'Home Button'
			/// </summary>
			public string origin { get; set; }
	    }
		
	    /// <summary>
	    /// Login details recorded when the player's identity is resolved or in conflict.
	    /// </summary>
	    public class SocialLoginData
	    {
			public enum ConflictTypeId
			{
				None,
				OldIdStateVsNewId,
				OldIdStateVsNewIdState,
				OldStateVsNewIdState
			}

			public enum ResultId
			{
				None,
				NoPrimaryIdentity,
				IdentityUnverified,
				IdentityVerified,
				IdentityChanged,
				IdentityChangedToNew,
				IdentityChangedFromNone
			}

			/// <summary>
			/// Maps the identity service result to the tracking id. IdentityVerifiedFirstTime is
			/// reported as plain IdentityVerified, and any unknown value becomes None.
			/// </summary>
			public static ResultId IdentyResultToResultId(Alsanor.Services.Identity.IdentityResult result)
			{
				switch (result)
				{
				    case Alsanor.Services.Identity.IdentityResult.NoPrimaryIdentity:
					return ResultId.NoPrimaryIdentity;
				    case Alsanor.Services.Identity.IdentityResult.IdentityUnverified:
					return ResultId.IdentityUnverified;
				    case Alsanor.Services.Identity.IdentityResult.IdentityVerified:
				    case Alsanor.Services.Identity.IdentityResult.IdentityVerifiedFirstTime:
					return ResultId.IdentityVerified;
				    case Alsanor.Services.Identity.IdentityResult.IdentityChanged:
					return ResultId.IdentityChanged;
				    case Alsanor.Services.Identity.IdentityResult.IdentityChangedToNew:
					return ResultId.IdentityChangedToNew;
				    case Alsanor.Services.Identity.IdentityResult.IdentityChangedFromNone:
					return ResultId.IdentityChangedFromNone;
				    default:
					return ResultId.None;
				}
			}

			/// <summary>
			/// Maps the service conflict type to the tracking id. Any unknown value becomes None.
			/// </summary>
			public static ConflictTypeId ConflictTypeToConflictTypeId(Alsanor.Services.Identity.ConflictType conflictType)
			{
				switch (conflictType)
				{
				    case Alsanor.Services.Identity.ConflictType.OldIdStateVsNewIdState:
					return ConflictTypeId.OldIdStateVsNewIdState;
				    case Alsanor.Services.Identity.ConflictType.OldIdStateVsNewId:
					return ConflictTypeId.OldIdStateVsNewId;
				    case Alsanor.Services.Identity.ConflictType.OldStateVsNewIdState:
					return ConflictTypeId.OldStateVsNewIdState;
				    default:
					return ConflictTypeId.None;
				}
			}
			
			public SocialLoginData()
			{ }

			/// <summary>
			/// Sets the type of the conflict.
			/// </summary>
			public ConflictTypeId conflictType { get; set; }

			/// <summary>
			/// The result state 
			/// </summary>
			public ResultId result { get; set; }

			/// <summary>
			/// Gets or sets the old social identifier.
			/// </summary>
			public string oldSocialId { get; set; }

			/// <summary>
			/// Gets or sets the old sbs identifier.
			/// </summary>
			public string oldSbsId { get; set; }
	    }

		public class ComicTackingData
		{
		    public enum ComicTrackId
		    {
				/// <summary>
				/// Explicit numbers keep the tracked ids fixed even if members are reordered.
				/// </summary>
				Start = 101,
				Skip = 102,
				End = 103,
				Share = 104
		    }
			public ComicTackingData()
			{ }

			/// <summary>
			/// trackId for the specific event
			/// </summary>
			public ComicTackingData.ComicTrackId trackId { get; set; }

			/// <summary>
			/// position of of the consultation
			/// </summary>
			public Progress position { get; set; }

			/// <summary>
			/// Shortened given by the server for skip event 
			/// </summary>
			public List<int> shortenedSteps { get; set; }

			/// <summary>
			/// duration of one step
			/// </summary>
			public float animationDuration { get; set; }

			/// <summary>
			/// time measured from start to skip/end
			/// </summary>
			public float watchDuration { get; set; }

			/// <summary>
			/// total animation duration(only in the end event)
			/// </summary>
			public float stepCount { get; set; }

			/// <summary>
			/// Type of comic that the data is coming from: Enum { preLevel, postLevel } 
			/// </summary>
			public UIState.Comic.Source source { get; set; }
		}
		
		public class CollectionsData
		{
			public CollectionsData()
			{}

			/// <summary>
			/// Anonymous tracking call data.
			/// </summary>
			public Dictionary<string, object> data { get; set; }

			/// <summary>
			/// Is the collection completed?
			/// </summary>
			public bool completedCollection { get; set; }

			/// <summary>
			/// Did the collection is claimed?
			/// </summary>
			public bool claimCollection { get; set; }
		}

		public class PaymentFunnelData
		{
			public PaymentFunnelData()
			{
			}

			public string errorCode { get; set; }

			public string errorMessage { get; set; }

			public string orderId { get; set; }

			public string step { get; set; }

			public string stepData { get; set; }

			public string source { get; set; }

			public string tab { get; set; }
		}
		
		/// <summary>
		/// Summary statistics over a list of integers. An empty list leaves every field at zero.
		/// </summary>
		public class Stats
		{
			public int min;
			public int max;
			public int mean;
			public int median;
			public int total;
			
			/// <summary>
			/// Sorts the caller's list in place. Example: [5,1,3,2] gives min 1, max 5, total 11,
			/// median 2 (the lower middle for an even count) and mean 2 (integer division).
			/// </summary>
			public Stats(List<int> data)
			{
				if (data.Count > 0)
				{
					min = int.MaxValue;
					data.Sort();
					// Index (Count-1)/2 picks the lower of the two middle values when the count is
					// even.
					median = data[(data.Count - 1) / 2];
					
					for (int i = 0, count = data.Count; i < count; i++)
					{
						var d = data[i];
						total += d;
						min = Mathf.Min(min, d);
						max = Mathf.Max(max, d);
					}
					
					// Integer division truncates the mean.
					mean = total / data.Count;
				}
					
			}
		}

		/// <summary>
		/// tracking call id
		/// </summary>
		public TrackingCallId id { get; set; }

		/// <summary>
		/// current funnel Id, funnel is reset on every startup
		/// </summary>
		public int funnelId { get; set; }

		/// <summary>
		/// current funnel name - combined by tracking call name
		/// </summary>
		public string funnelName { get; set; }

		/// <summary>
		/// Application tracking data.
		/// </summary>
		public AppTrackingData appTracking { get; set; }

		/// <summary>
		/// Data for the comic tracking calls
		/// </summary>
		public ComicTackingData comicTrackingData { get; set; }

		/// <summary>
		/// Collections Data
		/// </summary>
		public CollectionsData collectionsTrackingData { get; set; }

		/// <summary>
		/// Contains the data for the ad tracking callse
		/// </summary>
		public AdData adData { get; set; }

		/// <summary>
		/// The global SBD level index for tracking - [server's ] 
		/// </summary>
		public int currentLevel { get; set; }

		/// <summary>
		/// An object to track the world and level progress separately.
		/// </summary>
		public Progress currentWorldLevel { get; set; }

		/// <summary>
		/// The level in terms of level index within the world
		/// </summary>
		public string currentLevelName { get; set; }

		/// <summary>
		/// amount of moves - depends on the tracking Call and LevelMove
		/// </summary>
		public int moves { get; set; }

		/// <summary>
		/// The final score of the level.
		/// </summary>
		public int score { get; set; }

		/// <summary>
		/// amount of maximum moves - for levelstart this is the amount of moves we have, for levelend its how many moves the player has played
		/// </summary>
		public int maxMoves { get; set; }

		/// <summary>
		/// The final outcome of the level.
		/// </summary>
		public LastRoundStatistics.Result result { get; set; }

		/// <summary>
		/// The character state id the player used in the level - as an int value
		/// </summary>
		public int companionUsed { get; set; }

		/// <summary>
		/// The amount of objective items in game.
		/// </summary>
		public int objectiveItemsRequired { get; set; }

		/// <summary>
		/// The amount of objective items collected by the player.
		/// </summary>
		public int objectiveItemsCollected { get; set; }

		/// <summary>
		/// The amount of bullets created by the player.
		/// </summary>
		public int bulletsCreated { get; set; }
		
		/// <summary>
		/// The amount of bombs created by the player.
		/// </summary>
		public int bombsCreated { get; set; }

		/// <summary>
		/// The amount of rainbows created by the player.
		/// </summary>
		public int rainbowsCreated { get; set; }

		/// <summary>
		/// The amount of supers merged by the player.
		/// </summary>
		public int supersMerged { get; set; }

		/// <summary>
		/// How many moves were taken to charge the power-up.
		/// </summary>
		public int movesCompanionCharged { get; set; }
		
		public int averageAmountMovesBeforeCompanion { get; set; }
		
		public int possibleAmountCompanionCharges { get; set; }

		/// <summary>
		/// The amount of reshuffles in the level.
		/// </summary>
		public int amountReshuffles { get; set; }
		
		/// <summary>
		/// The cascade stats - size wise, items per cascade
		/// </summary>
		public Stats cascadesStats { get; set; }
		
		/// <summary>
		/// the possible moves stats - combo wise, sum of all the combos the possible moves have
		/// </summary>
		public Stats possibleMovesStats { get; set; }

		/// <summary>
		/// additional items bought in the consultation
		/// </summary>
		public IDictionary<string, int> itemsBought { get; set; }

		/// <summary>
		/// available boosts in the level
		/// </summary>
		public IDictionary<BoostType, int> boostsUsed { get; set; }

		/// <summary>
		/// available purchased boosts in the level
		/// </summary>
		public IDictionary<BoostType, int> purchasedBoostsUsed { get; set; }

		/// <summary>
		/// Should be set for currency_transaction events.
		/// </summary>
		public TrackCurrencyTransaction.TransactionData transactionData { get; set; }

		/// <summary>
		/// Every level has 3 stars that can get unlocked depending on the inner progress of a level - more details for stars are in the Level.cs
		/// This parameter is only sent for LevelEnds.
		/// </summary>
		public int stars { get; set; }

		/// <summary>
		/// The score of the level without the points gained in the Last Hurrah.
		/// </summary>
		public int scoreWithoutLastHurrah { get; set; }

		/// <summary>
		/// Holds the data for the payment funnel tracking calls.
		/// </summary>
		public PaymentFunnelData paymentFunnelData { get; set; }

		/// <summary>
		/// Social login additional information.
		/// </summary>
		public SocialLoginData socialLoginData { get; set; }
	}
}
