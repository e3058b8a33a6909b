using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Foundation.Json.Mutable;

namespace Alsanor.Futurama
{
	public partial class User
	{
		/// <summary>
		/// The player's card collection: owned cards with their counts (0 once traded in), cards
		/// won but not yet claimed, the current collection period and the permanent rewards of
		/// completed collections. Dates are saved as ticks.
		/// </summary>
		public class CollectionsData
		{
			public CollectionsData()
			{
				Update(null);
			}

			public Dictionary<string, int> unlockedCards { get; set; }
			public List<string> cardsToClaim { get; set; }
			public DateTime periodStart { get; set; }
			public int roundsPlayedInPeriod { get; set; }
			public bool isEventPeriod { get; set; }
			public int rewardExtraLives { get; set; }
			public int rewardExtraCard { get; set; }
			public bool hasRewardBarExtension { get; set; }

			public void AddUnlockedCard(string cardId)
			{
				unlockedCards[cardId] = GetCardCount(cardId) + 1;
			}

			/// <summary>
			/// Takes one copy away; the entry stays at 0 so the card is known as traded.
			/// </summary>
			public void RemoveUnlockedCard(string cardId)
			{
				if (unlockedCards.ContainsKey(cardId))
				{
					unlockedCards[cardId] = Math.Max(0, unlockedCards[cardId] - 1);
				}
			}

			public int GetCardCount(string cardId)
			{
				int count;
				return unlockedCards.TryGetValue(cardId, out count) ? count : 0;
			}

			public void Update(JSONNode data)
			{
				data = data ?? JSON.Factory.CreateObjectAsNode();
				unlockedCards = ReadDictionary(data.GetDictionary("unlockedCards"), node => node.AsInt());
				cardsToClaim = ReadList(data.GetCollection("cardsToClaim"), node => node.AsString());
				periodStart = new DateTime(data.GetLong("periodStart", DateTime.MinValue.Ticks));
				roundsPlayedInPeriod = data.GetInt("roundsPlayedInPeriod", 0);
				isEventPeriod = data.GetBoolean("isEventPeriod", false);
				rewardExtraLives = data.GetInt("rewardExtraLives", 0);
				rewardExtraCard = data.GetInt("rewardExtraCard", 0);
				hasRewardBarExtension = data.GetBoolean("rewardBarExtension", false);
			}

			public JSONNode Export()
			{
				var node = JSON.Factory.CreateObjectAsNode();
				node.Add("unlockedCards", unlockedCards);
				node.Add("cardsToClaim", cardsToClaim);
				node.Add("periodStart", periodStart.Ticks);
				node.Add("roundsPlayedInPeriod", roundsPlayedInPeriod);
				node.Add("isEventPeriod", isEventPeriod);
				node.Add("rewardExtraLives", rewardExtraLives);
				node.Add("rewardExtraCard", rewardExtraCard);
				node.Add("rewardBarExtension", hasRewardBarExtension);
				return node;
			}
		}
	}
}
