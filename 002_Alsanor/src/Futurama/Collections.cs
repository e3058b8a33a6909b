namespace Alsanor.Futurama
{
	using System.Collections.Generic;
	using UnityEngine;
	using System;
	using Alsanor.Foundation.Json;
	using Alsanor.Utils;
	using Alsanor.Utils.Math;
	using Range = Alsanor.Utils.Math.Range;

	/**
		 * Class to manage collections data.
		 * 
		 * Singleton because of Inject attribute
		 */
	public class Collections : ICollections
	{
		private const string UNLOCK_WORLD_LEVEL_KEY = "unlockWorldLevel";
		private const string CARD_OFFERS_ENABLED_KEY = "cardOffersEnabled";
		private const string PERIOD_HOURS_KEY = "periodHours";
		private const string CARD_OFFERS_PERIOD_HOURS = "cardOffersPeriodHours";
		private const string CARD_OFFERS_PRICES = "cardOfferPrices";
		private const string NUM_CARDS_PERIOD_DEFAULT_KEY = "numCardsInPeriodDefault";
		private const string NUM_CARDS_EVENT_PERIOD_DEFAUT_KEY = "numCardsInEventPeriodDefault";
		private const string EVENT_CARDS_UNLOCK_INFO_KEY = "eventCardsUnlockInfo";
		private const string CARDS_UNLOCK_INFO_KEY = "cardsUnlockInfo";
		private const string HARDMODE_CARDS_UNLOCK_INFO_KEY = "hardModeCardsUnlockInfo";
		private const string COLLECTIONS_KEY = "collections";
		private const string TIER_INFO_KEY = "tiersInfo";
		private const string CARDPACKS_KEY = "packs";

		int _numCardsUnlockableInPeriod;
		int _numCardsUnlockableInEventPeriod;
		List<Collection.CardUnlockInfo> _eventCardsUnlockInfo = new List<Collection.CardUnlockInfo>();
		List<Collection.CardUnlockInfo> _cardsUnlockInfo = new List<Collection.CardUnlockInfo>();
		List<Collection.CardUnlockInfo> _hardModeCardsUnlockInfo = new List<Collection.CardUnlockInfo>();

		private Dictionary<string, Collection.Card> _cardById = new Dictionary<string, Collection.Card>();
		private Dictionary<Collection.Card.Tier, List<Collection.Card>> _cardsByTier = new Dictionary<Collection.Card.Tier, List<Collection.Card>>();
		private Dictionary<Collection.Card.Tier, Collection.TierInfo> _infoByTier = new Dictionary<Collection.Card.Tier, Collection.TierInfo>();

		/// <summary>
		/// singleton class initialize things
		/// </summary>
		public Collections()
		{
			collections = new List<Collection>();
			cardPacks = new List<CardPack>();
			unlockWorldLevel = new Progress();
			cardOfferPriceRanges = new Dictionary<Collection.Card.Tier, Range>();
		}

		/// <summary>
		/// world level above which collection events take place
		/// </summary>
		public Progress unlockWorldLevel { get; private set; }

		/// <summary>
		/// bool which enables store offers of card packs
		/// </summary>
		public bool cardOffersEnabled { get; private set; }

		/// <summary>
		/// number of hours of period to meet game objectives
		/// </summary>
		public int periodHours { get; private set; }

		/// <summary>
		/// price range of offers
		/// </summary>
		public Dictionary<Collection.Card.Tier, Range> cardOfferPriceRanges { get; private set; }

		/// <summary>
		/// number of hours to meet game objective on card offers
		/// </summary>
		public int cardOffersPeriodHours { get; private set; }

		/// <summary>
		/// check for unlocking next set of cards and as well for extensions
		/// </summary>
		public List<Collection.CardUnlockInfo> cardsUnlockInfo
		{
			get 
			{
				// An event period takes priority over hard mode, and the normal schedule is used
				// only when neither applies.
				var unlockInfo = 
					user.collectionsData.isEventPeriod ? 
						_eventCardsUnlockInfo : 
						user.hardModeActive ? _hardModeCardsUnlockInfo : _cardsUnlockInfo;
				// With the reward bar extension, the whole schedule is returned. Without it, the
				// list is cut to the configured count for a normal or event period, which defaults
				// to 5.
				var numCardsUnlockable = 
					!user.collectionsData.hasRewardBarExtension ? (!user.collectionsData.isEventPeriod ? 
					                                               _numCardsUnlockableInPeriod : _numCardsUnlockableInEventPeriod) : 
				                                                unlockInfo.Count;
				// Min keeps GetRange inside the list. For example, a schedule of 3 entries with a
				// limit of 5 returns 3.
				return unlockInfo.GetRange(0, System.Math.Min(unlockInfo.Count, numCardsUnlockable));
			}
		}

		/// <summary>
		/// list of collections (Each collection can include multiple cards)
		/// </summary>
		public List<Collection> collections { get; private set; }

		/// <summary>
		/// list of card packs
		/// </summary>
		public List<CardPack> cardPacks { get; private set; }

		/// <summary>
		/// singleton injecting Fields
		/// </summary>
		[Inject]
		public IUser user { get; set; }

		/// <summary>
		/// singleton injecting Fields
		/// </summary>
		[Inject]
		public ISettings settings { get; set; }

		/// <summary>
		/// update thier fields and data
		/// </summary>
		public void Update(JSONNode node)
		{
			unlockWorldLevel.Update(node.GetNode(UNLOCK_WORLD_LEVEL_KEY));
			cardOffersEnabled = node.GetBoolean(CARD_OFFERS_ENABLED_KEY, true);
			periodHours = node.GetInt(PERIOD_HOURS_KEY, 24);
			cardOffersPeriodHours = node.GetInt(CARD_OFFERS_PERIOD_HOURS, 12);
			
			// Every collection is rebuilt from scratch on each Update, so keys that vanish from
			// the settings are removed too.
			cardOfferPriceRanges.Clear();
			var offerPricesDict = node.GetDictionary(CARD_OFFERS_PRICES);
			foreach(var p in offerPricesDict)
			{
				var tier = p.Key.ParseEnum<Collection.Card.Tier>();
				// A tier that appears twice throws here, because Dictionary.Add rejects
				// duplicates.
				cardOfferPriceRanges.Add(tier, new Range(p.Value.GetInt("min"), p.Value.GetInt("max")));
			}

			_numCardsUnlockableInPeriod = node.GetInt(NUM_CARDS_PERIOD_DEFAULT_KEY, 5);
			_numCardsUnlockableInEventPeriod = node.GetInt(NUM_CARDS_EVENT_PERIOD_DEFAUT_KEY, 5);
			_eventCardsUnlockInfo.Clear();
			// Entries are appended in the settings' enumeration order.
			// GetDiffForEventCardUnlockInfo and GetPeriodProgress assume this order rises by
			// numRoundsToUnlockCard.
			foreach(var cardsUnlockDict in node.GetDictionary(EVENT_CARDS_UNLOCK_INFO_KEY))
			{
				var dict = cardsUnlockDict.Value.AsDictionary(null);
				_eventCardsUnlockInfo.Add(new Collection.CardUnlockInfo(dict));
			}
			_cardsUnlockInfo.Clear();
			foreach(var cardsUnlockDict in node.GetDictionary(CARDS_UNLOCK_INFO_KEY))
			{
				var dict = cardsUnlockDict.Value.AsDictionary(null);
				_cardsUnlockInfo.Add(new Collection.CardUnlockInfo(dict));
			}
			_hardModeCardsUnlockInfo.Clear();
			foreach(var cardsUnlockDict in node.GetDictionary(HARDMODE_CARDS_UNLOCK_INFO_KEY))
			{
				var dict = cardsUnlockDict.Value.AsDictionary(null);
				_hardModeCardsUnlockInfo.Add(new Collection.CardUnlockInfo(dict));
			}
			_infoByTier.Clear();
			foreach(var infoDict in node.GetDictionary(TIER_INFO_KEY))
			{
				var enumKey = infoDict.Key.ParseEnum<Collection.Card.Tier>();
				var dict = infoDict.Value.AsDictionary(null);
				_infoByTier.Add(enumKey, new Collection.TierInfo(dict));
			}
			
			collections.Clear();
			_cardsByTier.Clear();
			_cardById.Clear();
			foreach(var c in node.GetDictionary(COLLECTIONS_KEY))
			{
				Collection collection = new Collection(c.Value.AsDictionary(null));
				collections.Add(collection);

				foreach(var card in collection.cards)
				{
					// Indexing instead of Add lets a later card with the same id replace the
					// earlier lookup entry. The tier lists, however, keep both copies.
					_cardById[card.id] = card;
					if(!_cardsByTier.ContainsKey(card.tier))
					{
						_cardsByTier[card.tier] = new List<Collection.Card>();
					}
					_cardsByTier[card.tier].Add(card);
				}
			}
			// Sorting by screen position sets the order that GetNextCard and GetPreviousCard walk
			// across collections.
			collections.Sort((a, b) => a.position.CompareTo(b.position));

			cardPacks.Clear();
			foreach(JSONNode d in node.GetCollection(CARDPACKS_KEY))
			{
				cardPacks.Add(new CardPack(d));
			}
		}
		
		/// <summary>
		/// check of current levle as its increased due to card rewards
		/// </summary>
		public Progress GetCollectionLevel()
		{
			Progress level = user.levelProgress.Next();
			// The result is the level after the player's current one, but never lower than the
			// global unlock level. Outside hard mode it is also capped one level before the end of
			// content.
			level = level >= unlockWorldLevel ? level : unlockWorldLevel;
			//dont go past debug option to increase normal mode levels across hardmode levels. Causes freeze during hardmode
			if(user.levelProgress.hardMode <= 0 )
			{
				Progress unlockedLevel = settings.releaseDates.endOfContent.Previous();
				level = level <= unlockedLevel ? level : unlockedLevel;
			}

			return level;
		}
		
		/// <summary>
		/// check if card unlocked level is current world level
		/// </summary>
		public bool IsCollectionLevel(Progress currentWorldLevel)
		{
			return settings.abTests.collectionsAvailable && user.levelProgress >= unlockWorldLevel && currentWorldLevel == GetCollectionLevel();
		}
		
		/// <summary>
		/// fetching collections with id
		/// </summary>
		public Collection GetCollection(string id)
		{
			return collections.Find(collection => collection.id == id);
		}
		/// <summary>
		/// fetching collection packs returned with id
		/// </summary>
		public CardPack GetCardPack(string id)
		{
			return cardPacks.Find(p => p.id == id);
		}

		/// <summary>
		/// fetching card of a collection with card id
		/// </summary>
		public Collection.Card GetCard(string id)
		{
			// An unknown id throws KeyNotFoundException; call IsValidCardId first when the id may
			// be foreign.
			return _cardById[id];
		}
		
		/// <summary>
		/// fetching card foolowing current card
		/// </summary>
		public Collection.Card GetNextCard(Collection.Card currentCard)
		{
			Collection.Card output = null;
			var currentCollection = GetCollection(currentCard.collection);
			// Cards are compared by reference here, so the card must be the instance held by the
			// collection.
			int cardIndex = currentCollection.cards.FindIndex(card => card == currentCard);
			cardIndex++;
			if(cardIndex < currentCollection.cards.Count)
			{
				output = currentCollection.cards[cardIndex];
			}
			else
			{
				int colIndex = collections.FindIndex(collection => collection == currentCollection);
				colIndex++;
				// Past the last card of the last collection, the result is null rather than
				// wrapping around.
				if(colIndex < collections.Count)
				{
					cardIndex = 0;
					output = collections[colIndex].cards[cardIndex];
				}
			}
			
			return output;
		}
		/// <summary>
		/// fetching card previous to current card
		/// </summary>
		public Collection.Card GetPreviousCard(Collection.Card currentCard)
		{
			Collection.Card output = null;
			var currentCollection = GetCollection(currentCard.collection);
			int cardIndex = currentCollection.cards.FindIndex(card => card == currentCard);
			cardIndex--;
			if(cardIndex >= 0)
			{
				output = currentCollection.cards[cardIndex];
			}
			else
			{
				int colIndex = collections.FindIndex(collection => collection == currentCollection);
				colIndex--;
				// Before the first card of the first collection, the result is null.
				if(colIndex >= 0)
				{
					cardIndex = collections[colIndex].cards.Count - 1;
					output = collections[colIndex].cards[cardIndex];
				}
			}
			
			return output;
			
		}

		/// <summary>
		///Unlock event cards and calender cards should be in sync. 
		/// For event cards it needs to be periodically checked which is excessive.
		/// </summary>
		public Dictionary<Collection.Card.Tier, int> GetDiffForEventCardUnlockInfo(int roundsPlayed)
		{
			Dictionary<Collection.Card.Tier, int> diff = new Dictionary<Collection.Card.Tier, int>();
			// The loop stops at the first entry not yet reached, which assumes the rounds rise
			// along the list. For example, with event thresholds 2, 4 and 9 and roundsPlayed 5,
			// two entries count.
			for(int i = 0, count = _eventCardsUnlockInfo.Count; 
			    i < count && _eventCardsUnlockInfo[i].numRoundsToUnlockCard < roundsPlayed; ++i)
			{
				//the minimum tier is not gauranteed, so check if key exist, else create one
				if(diff.ContainsKey(_eventCardsUnlockInfo[i].tierUnlockedMinimum))
				{
					diff[_eventCardsUnlockInfo[i].tierUnlockedMinimum]++;
				}
				else
				{
					diff[_eventCardsUnlockInfo[i].tierUnlockedMinimum] = 1;
				}
			}
			
			//sincenormal info is used for event cards, unlock info is sunced but for lesser round number.
			for(int i = 0, count = _cardsUnlockInfo.Count; 
			    i < count && _cardsUnlockInfo[i].numRoundsToUnlockCard < roundsPlayed; ++i)
			{
				//the minimum tier is not gauranteed, so check if key exist, else create one
				if(diff.ContainsKey(_cardsUnlockInfo[i].tierUnlockedMinimum))
				{
					diff[_cardsUnlockInfo[i].tierUnlockedMinimum]--;
					if(diff[_cardsUnlockInfo[i].tierUnlockedMinimum] <= 0)
					{
						diff.Remove(_cardsUnlockInfo[i].tierUnlockedMinimum);
					}
				}
			}
			return diff;
		}

		/// <summary>
		/// Check if card id is a valid id
		/// </summary>
		public bool IsValidCardId(string id)
		{
			return _cardById.ContainsKey(id);
		}

		/// <summary>
		/// check for card which is not collected, or be it a duplicate
		/// </summary>
		public Collection.Card GetRandomCardInTier(Collection.Card.Tier tier, Predicate<string> alreadyCollected)
		{
			if(!_cardsByTier.ContainsKey(tier) || _cardsByTier[tier].Count == 0)
			{
				Log.WarningFormat("COLLECTIONS : NO CARDS OF TIER TYPE {0} FOUND", tier.ToString());
				return null;
			}
			Collection.Card card = null;
			var list = new List<Collection.Card>();
			// Cards from collections above the player's level are left out before choosing.
			list.AddRange(_cardsByTier[tier].FindAll(c => GetCollection(c.collection).unlockWorldLevel <= user.levelProgress));
			if(list.Count == 0)
			{
				Log.WarningFormat("COLLECTIONS : NO UNLOCKED CARDS OF TIER TYPE {0} FOUND", tier.ToString());
				return null;
			}

			// The list is shuffled so that both the Find below and the list[0] fallback are
			// random.
			list.ShuffleUnbiased();
			
			//first try to get a random card which is not yet collected by the player
			if(alreadyCollected != null)
			{
				// Permanently traded cards are skipped so that a first pick never lands on one.
				card = list.Find(c=>!alreadyCollected.Invoke(c.id) && GetCardState(c.id) != Collection.Card.State.TradedPermanently);
			}
			
			//if duplicate or locked object by the player, select a duplicate if possible
			if(card == null)
			{
				// When every unlocked card is collected or traded, a random duplicate is returned.
				card = list[0];
			}
			
			return card;
		}

		/// <summary>
		/// All cards a user has not collected based on given filter
		/// </summary>
		public List<Collection.Card> GetFilteredCardsInTier(Collection.Card.Tier tier, Predicate<Collection.Card> filter)
		{
			// A tier with no cards throws KeyNotFoundException here, unlike GetRandomCardInTier.
			return _cardsByTier[tier].FindAll(filter);
		}

		/// <summary>
		/// get card tier based on drop chance
		/// </summary>
		private Collection.Card.Tier GetTierUsingDropChance(Collection.Card.Tier minTier)
		{
			List<int> weightList = new List<int>();
			List<Collection.Card.Tier> keys = new List<Collection.Card.Tier>();
			keys.AddRange(_infoByTier.Keys);
			
			int sumOfZeroWeights = 0;
			
			foreach(var key in keys)
			{
				// For example, a drop chance of 0.25 becomes a weight of 250.
				int weight = (int)(_infoByTier[key].dropChance*1000);
				if(key < minTier)
				{
					weightList.Add(0);
					// Weight from tiers below the minimum is carried into the next allowed tier.
					// For example, with Common 600, Uncommon 300 and Rare 100 and a minimum of
					// Uncommon, the weights are 0, 900 and 100. Carry-over relies on the settings
					// listing tiers in rising order.
					sumOfZeroWeights += weight;
				}
				else
				{
					weightList.Add(weight + sumOfZeroWeights);
					sumOfZeroWeights = 0;
				}
			}
			
			//fallback is already handled because of sumOfZeroWeights variable
			//we can always end up with some value until and unless all weights are zero
			return keys.WeightedRandom(weightList);
		}
		/// <summary>
		/// check for card which is not collected, or be it a duplicate
		/// </summary>
		public Collection.Card GetRandomCardInTierOrAbove(Collection.Card.Tier minTier, Predicate<string> alreadyCollected)
		{
			var tier = GetTierUsingDropChance(minTier);
			return GetRandomCardInTier(tier, alreadyCollected);
		}

		public Collection.TierInfo GetTierInfo(Collection.Card.Tier tier)
		{
			return _infoByTier[tier];
		}
		
		/// <summary>
		/// Gets the state cards
		/// </summary>
		/// <returns>The card state.</returns>
		public Collection.Card.State GetCardState(string cardId)
		{
			Collection.Card.State cardState = Collection.Card.State.UncollectedAndUnknown;

			var card = GetCard(cardId);
			// A card that is not in any collection leaves collection null, and the next line would
			// throw.
			var collection = collections.Find(c => c.cards.Contains(card));
			
			int countOwned = 0;
			if(collection.unlockWorldLevel > user.levelProgress)
			{
				cardState = Collection.Card.State.Locked;
			}
			else if(user.collectionsData.unlockedCards.TryGetValue(cardId, out countOwned))
			{
				// An owned count of zero or less means the card was traded away. In a unique
				// collection this is permanent; otherwise the card counts as uncollected again. A
				// card with no entry stays UncollectedAndUnknown.
				cardState = countOwned <=0 ? collection.unique ? Collection.Card.State.TradedPermanently : Collection.Card.State.Uncollected : Collection.Card.State.Collected;
			}
			return cardState;
		}

		/// <summary>
		/// Is the card currently traded, so its a duplicate.
		/// </summary>
		/// <returns>Current card state</returns>
		/// <param name="cardId">Card identifier.</param>
		public bool IsDuplicate(string cardId)
		{
			// Any positive count counts as a duplicate, and a permanently traded card also counts
			// as one.
			return user.collectionsData.GetCardCount(cardId) > 0 ? true : GetCardState(cardId) == Collection.Card.State.TradedPermanently;
		}

		/// <summary>
		/// get completed collections
		/// </summary>
		public List<Collection> GetCompletedCollections(Dictionary<string, int> cardsAlreadyCollected, bool includeUniqueCollections = false)
		{
			return collections.FindAll(
				collection => 
				{
					if(!includeUniqueCollections && collection.unique)
					{
						return false;
					}
					foreach(var card in collection.cards)
					{
						// Only the presence of a key is checked here, so a traded card with count
						// 0 still completes the collection. IsCompleted also requires a count
						// above zero.
						if(!cardsAlreadyCollected.ContainsKey(card.id))
						{
							return false;
						}
					}
					return true;
				});
		}
		/// <summary>
		/// check if incomplete collection is completed
		/// </summary>
		public bool IsCompleted(Dictionary<string, int> cardsAlreadyCollected, Collection collection)
		{			
			foreach(var card in collection.cards)
			{
				if(!cardsAlreadyCollected.ContainsKey(card.id) || cardsAlreadyCollected[card.id] <= 0)
				{
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// in each round, cards become unlockable in reward collections
		/// </summary>
		public float GetPeriodProgress(int roundsPlayedInPeriod)
		{
			// The threshold of the last visible entry marks full progress. For example, 3 rounds
			// against a threshold of 12 gives 0.25, capped at 1. An empty schedule throws.
			var lastCardInPeriod = cardsUnlockInfo[cardsUnlockInfo.Count - 1];
			return Mathf.Min((float)roundsPlayedInPeriod / (float)lastCardInPeriod.numRoundsToUnlockCard, 1.0f);
		}
	}
}
