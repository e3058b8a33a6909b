/*
 * Describes one purchasable bundle parsed from JSON: its id, price and price type, discount, store
 * product id, and the rewards it grants. Update clears the rewards, reads the scalar fields with
 * defaults, and then builds one Reward per element of the rewards collection. Each Reward reads a
 * type and an amount, then interprets the shared subtype key according to that type.
 */
#region

using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Utils;

#endregion

namespace Alsanor.Futurama
{
	public class ShopBundle : IUpdateable
	{
		private const string ID_KEY = "id";
		private const string PRICE_KEY = "price";
		private const string PRICE_TYPE_KEY = "priceType";
		private const string DISCOUNT_KEY = "discount";
		private const string PRODUCT_ID_KEY = "productId";
		private const string REWARDS_KEY = "rewards";

		public class Reward : IUpdateable
		{
			public enum Type
			{
				None,
				Currency,
				Boost,
				Card,
				UnlimitedLives,
				CurrencySubscription
			}

			private const string TYPE_KEY = "type";
			private const string SUBTYPE_KEY = "subtype";
			private const string AMOUNT_KEY = "amount";
			private const string DURATION_KEY = "duration";

			public Type type { get; set; }
			public int amount { get; set; }
			public int duration { get; set; }
			public BoostType boostType { get; set; }
			public Collection.Card.Tier cardTier { get;  set; }

			public void Update(JSONNode node)
			{
				// A missing type key falls back to the name of None, so such a reward parses as
				// Type.None.
				type = EnumUtils.ParseEnum<Type>(node.GetString(TYPE_KEY, Type.None.ToString()));
				amount = node.GetInt(AMOUNT_KEY);

				// The subtype key is read as a boost only for Boost rewards and as a card tier
				// only for Card rewards. For example, a Card reward sets cardTier from its subtype
				// while its boostType stays None; rewards of other types get None and Common.
				boostType = type == Type.Boost
					? EnumUtils.ParseEnum<BoostType> (node.GetString (SUBTYPE_KEY) ) 
					: BoostType.None;

				cardTier = type == Type.Card 
					? EnumUtils.ParseEnum<Collection.Card.Tier>(node.GetString(SUBTYPE_KEY))
					: Collection.Card.Tier.Common;

				duration = node.GetInt (DURATION_KEY);
			}
		}

		public enum PriceType {
			HardCurrency,
			USDollar,
		}

		#region Constructor

		public ShopBundle()
		{
			rewards = new List<Reward> ();
		}

		#endregion

		#region Properties

		public string id { get ; set ; }
		public float price { get ; set ; }
		public PriceType priceType { get ; set ; }
		public int discount { get ; set ; }
		public string productId { get ; set ; }
		public List<Reward> rewards { get ; set ; }

		#endregion

		#region IUpdateable implementation

		public void Update (JSONNode data)
		{
			rewards.Clear ();
			id = data.GetString (ID_KEY, string.Empty);
			price = data.GetFloat (PRICE_KEY);
			// Without a priceType key the bundle is priced in HardCurrency.
			priceType = EnumUtils.ParseEnum<PriceType> (data.GetString (PRICE_TYPE_KEY, PriceType.HardCurrency.ToString ()));
			discount = data.GetInt (DISCOUNT_KEY);
			productId = data.GetString (PRODUCT_ID_KEY, string.Empty);

			var rewardsCollection = data.GetCollection (REWARDS_KEY);
			if (rewardsCollection != null)
			{
				foreach (JSONNode rewardData in rewardsCollection)
				{
					var reward = new Reward ();
					reward.Update (rewardData);
					rewards.Add (reward);
				}
			}
			else
			{
				// A bundle without a rewards collection is left with an empty reward list, because
				// of the Clear above.
				Log.WarningFormat("SHOP : Bundle {0} has no content specified!", id);
			}
		}

		#endregion

		public override string ToString ()
		{
			return string.Format ("[ShopBundle: id={0}, price={1}, priceType={2}, rewards={3}]", id, price, priceType, rewards);
		}
	}
}
