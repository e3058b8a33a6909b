/*
 * Holds the player's card offers by tier and moves them to and from JSON nodes. Export writes the
 * same keys that Update reads, so feeding an exported node back to Update restores the state.
 * Update replaces every property, and the constructor calls it with null, so a new instance starts
 * from the defaults.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Foundation.Json.Mutable;

namespace Alsanor.Futurama
{
	public partial class User
	{
		/// <summary>
		/// The card offers of the current offer period, by tier: the card offered, its price,
		/// whether it was bought, and the cards offered in earlier periods. endEventEpoch is -1
		/// until the first period is made.
		/// </summary>
		public class CardOffers
		{
			/// <summary>
			/// These are the tiers that Update gives a rotation history list, even when the saved
			/// data has none.
			/// </summary>
			private static readonly Collection.Card.Tier[] OFFERED_TIERS =
			{
				Collection.Card.Tier.Rare, Collection.Card.Tier.VeryRare, Collection.Card.Tier.Legendary
			};

			public CardOffers()
			{
				Update(null);
			}

			public int endEventEpoch { get; set; }
			public Dictionary<Collection.Card.Tier, bool> boughtTiers { get; set; }
			public Dictionary<Collection.Card.Tier, string> currentCardOffers { get; set; }
			public Dictionary<Collection.Card.Tier, int> currentPrices { get; set; }
			/// <summary>
			/// Holds a list for every offered tier.
			/// </summary>
			public Dictionary<Collection.Card.Tier, List<string>> rotationHistory { get; set; }

			public void Update(JSONNode data)
			{
				// A null node is swapped for an empty object, so each Get call below falls back to
				// its default, such as -1 for endEventEpoch.
				data = data ?? JSON.Factory.CreateObjectAsNode();
				endEventEpoch = data.GetInt("endEventEpoch", -1);
				// A bought flag counts as true only when the node's text is exactly "true"; any
				// other value reads as false.
				boughtTiers = ReadEnumDictionary<Collection.Card.Tier, bool>(data.GetDictionary("boughtTiers"), node => node.ToString() == "true");
				currentCardOffers = ReadEnumDictionary<Collection.Card.Tier, string>(data.GetDictionary("currentCardOffers"), node => node.AsString());
				currentPrices = ReadEnumDictionary<Collection.Card.Tier, int>(data.GetDictionary("currentPrices"), node => node.AsInt());
				rotationHistory = ReadEnumDictionary<Collection.Card.Tier, List<string>>(data.GetDictionary("rotationHistory"), node => ReadList(node.AsCollection(), card => card.AsString()));
				// Adds an empty list for each of Rare, VeryRare and Legendary that is missing from
				// the history. Callers can then index rotationHistory by these tiers without
				// checking for the key.
				foreach (var tier in OFFERED_TIERS)
				{
					if (!rotationHistory.ContainsKey(tier))
					{
						rotationHistory[tier] = new List<string>();
					}
				}
			}

			public JSONNode Export()
			{
				var node = JSON.Factory.CreateObjectAsNode();
				node.Add("endEventEpoch", endEventEpoch);
				node.Add("boughtTiers", ExportEnumDictionary(boughtTiers, value => value));
				node.Add("currentCardOffers", ExportEnumDictionary(currentCardOffers, value => value));
				node.Add("currentPrices", ExportEnumDictionary(currentPrices, value => value));
				node.Add("rotationHistory", ExportEnumDictionary(rotationHistory, value => value));
				return node;
			}
		}
	}
}
