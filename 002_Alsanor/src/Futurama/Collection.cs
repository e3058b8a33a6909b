namespace Alsanor.Futurama
{
	using System;
	using System.Collections.Generic;
	using Utils;
	using UnityEngine;
	using Alsanor.Foundation.Json;
	using Alsanor.Utils.Math;

	 /**
	 * Collection Data. Can contain multiple cards in it along with the cost.
	 */
	public class Collection
	{
		private const string ID_KEY = "id";
		private const string POSITION_KEY = "position";
		private const string REWARDS_KEY = "rewards";
		private const string CARDS_KEY = "cards";
		private const string UNLOCK_WORLD_LEVEL_KEY = "unlock";

		/**
		* Collection constructor.
		*/
		public Collection(JSONNode node)
		{
			id = node.GetString(ID_KEY);
			position = node.GetInt(POSITION_KEY);
			rewards = new List<Reward>();
			foreach (var rewardDict in node.GetCollection(REWARDS_KEY, null))
			{
				rewards.Add(new Reward(rewardDict));
			}
			cards = new List<Card>();
			foreach (var cardDict in node.GetCollection(CARDS_KEY))
			{	
				var card = new Card(cardDict);
				// Each card records the id of its parent collection; Collections uses it to find
				// the owning collection when stepping through cards.
				card.collection = id;
				cards.Add(card);
			}
			// A collection without an "unlock" key keeps a default Progress as its unlock level.
			unlockWorldLevel = new Progress();
			if(node.HasKey(UNLOCK_WORLD_LEVEL_KEY))
			{
				unlockWorldLevel.Update(node.GetNode(UNLOCK_WORLD_LEVEL_KEY));
			}
		}

		/// <summary>
		/// id of collection
		/// </summary>
		public string id { get; set; }

		/// <summary>
		/// position in collection screen
		/// </summary>
		public int position { get; set; }

		/// <summary>
		/// list of rewards
		/// </summary>
		public List<Reward> rewards { get; set; }

		/// <summary>
		/// list of cards in each collection
		/// </summary>
		public List<Card> cards { get; set; }

		/// <summary>
		/// unlock level of collection
		/// </summary>
		public Progress unlockWorldLevel { get; set; }

		/// <summary>
		/// check if collection is unique (has a legendary card)
		/// </summary>
		public bool unique
		{
			get 
			{
				// A collection counts as unique if any one of its cards is Legendary, and
				// uniqueness changes how an owned count of zero is reported.
				foreach(var card in cards)
				{
					if(card.tier == Card.Tier.Legendary)
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Types of rewards one can won on completion of collection
		/// </summary>
		public class Reward
		{
			private const string TYPE_KEY = "type";
			private const string SUBTYPE_KEY = "subtype";
			private const string AMOUNT_KEY = "amount";

			public Reward(JSONNode node)
			{
				// A missing "type" parses as None, so the reward still builds.
				type = node.GetString(TYPE_KEY, Type.None.ToString()).ParseEnum<Type>();
				amount = node.GetInt(AMOUNT_KEY);
				// "subtype" is read in a different way for each type. Types that don't use it get
				// a fixed default, so only the matching property is meaningful.
				boostType = type != Type.Boosts ? BoostType.None : node.GetString(SUBTYPE_KEY).ParseEnum<BoostType>();
				cardTier = type != Type.Card ? Card.Tier.Common : node.GetString(SUBTYPE_KEY).ParseEnum<Card.Tier>();
				shipId = type != Type.Ship ? ShipId.Default : node.GetString(SUBTYPE_KEY).ParseEnum<ShipId>();
				characterId = type != Type.ArtGallery ? string.Empty : node.GetString(SUBTYPE_KEY);
			}

			/// <summary>
			/// type of rewards won on completion of collection
			/// </summary>
			public enum Type
			{
				None = 0,
				Currency = 1,
				Boosts = 2,
				ExtraLife = 3,
				BarExtension = 4,
				Card = 5,
				ExtraCard = 6,
				UnlimitedLives = 7,
				Ship = 8,
				ArtGallery = 9
			}

			/// <summary>
			/// Type of reward
			/// </summary>
			public Type type { get; set; }

			/// <summary>
			/// amount rewarded
			/// </summary>
			public int amount { get; set; }

			/// <summary>
			/// type of boost given as reward
			/// </summary>
			public BoostType boostType { get; set; }

			/// <summary>
			/// tier of card rewarded
			/// </summary>
			public Card.Tier cardTier { get; set; }

			/// <summary>
			/// ship id of ship rewarded
			/// </summary>
			public ShipId shipId { get; set; }

			public string characterId { get; set; }

			public string characterName { get; set; }
		}
		/**
		 * Collection Card.
		 */
		public class Card : IEquatable<Card>
		{
			private const string CARD_NUMBER_TEXT_FORMAT = "{0:0000}";
			private const string ID_KEY = "id";
			private const string CARD_NUMBER_KEY = "cardNumber";
			private const string TIER_KEY = "tier";
			private const string EPISODE_KEY = "episode";

			int _cardNumber;

			/// <summary>
			/// Card constructor.
			/// </summary>
			public Card(JSONNode node)
			{
				// A null node leaves the card empty, with a null id and card number 0.
				if(node != null)
				{
					id = node.GetString(ID_KEY);
					_cardNumber = node.GetInt(CARD_NUMBER_KEY);
					tier = node.GetString(TIER_KEY, Tier.Common.ToString()).ParseEnum<Tier>();
					episode = node.GetString(EPISODE_KEY);
				}
			}

			/// <summary>
			/// id of Card
			/// </summary>
			public string id { get; set; }

			/// <summary>
			/// Card Number
			/// </summary>
			public string cardNumberText 
			{ 
				// The number is padded to four digits; for example, 7 becomes "0007" and 123
				// becomes "0123".
				get { return string.Format(CARD_NUMBER_TEXT_FORMAT, _cardNumber); }
			}

			/// <summary>
			/// tier of card
			/// </summary>
			public Card.Tier tier { get; set; }

			/// <summary>
			/// episode of series of card
			/// </summary>
			public string episode { get; set; }

			/// <summary>
			/// collection id of card
			/// </summary>
			public string collection { get; set; }

			public bool Equals(Card other)
			{
				// Two cards are equal only when their ids match. The collection, tier and number
				// are not compared.
				return id == other.id;
			}
			public override int GetHashCode()
			{
				return id.GetHashCode();
			}

			/// <summary>
			/// states of a given card
			/// </summary>
			public enum State
			{
				UncollectedAndUnknown = 0,
				Uncollected = 1,
				Collected = 2,
				TradedPermanently = 3,
				Locked = 4
			}
			
			/// <summary>
			/// json enum data of Tier type
			/// </summary>
			public enum Tier
			{
				Common = 0,
				Uncommon = 1,
				Rare = 2,
				VeryRare = 3,
				Legendary = 4
			}
		}

		/// <summary>
		/// Card unlock information
		/// </summary>
		public class CardUnlockInfo
		{
			private const string ROUNDS_TO_UNLOCK_CARD_KEY = "roundsToUnlockCard";
			private const string TIER_UNLOCKED_MIN_KEY = "tierUnlockedMinimum";

			public CardUnlockInfo(JSONNode node)
			{
				numRoundsToUnlockCard = node.GetInt(ROUNDS_TO_UNLOCK_CARD_KEY);
				tierUnlockedMinimum = node.GetString(TIER_UNLOCKED_MIN_KEY, null).ParseEnum<Card.Tier>();
			}

			public int numRoundsToUnlockCard;
			public Card.Tier tierUnlockedMinimum;
		}

		public class TierInfo
		{
			private const string CARDS_DROP_CHANCE_KEY = "cardsDropChance";
			private const string HC_VALUE_KEY = "hcValue";

			public TierInfo (JSONNode node)
			{
				hardCurrencyValue = node[HC_VALUE_KEY].AsInt ();
				dropChance = node[CARDS_DROP_CHANCE_KEY].AsFloat ();
			}

			public int hardCurrencyValue;

			public float dropChance;
		}
	}
}
