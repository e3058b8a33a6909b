/*
 * Reads a post-game offer from JSON: a price, a move count and the boosts it grants. The boosts
 * are parsed in order into a list that each Update replaces with a new one, so duplicates in the
 * data stay duplicated.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class PostGamePackage : IUpdateable
	{
		private const string PRICE = "price";
		private const string MOVES = "moves";
		private const string BOOSTS = "boosts";

		public int price { get; set; }
		public int moves { get; set; }
		public IList<BoostType> boosts { get; set; }

		public void Update(JSONNode data)
		{
			boosts = new List<BoostType>();
			price = data.GetInt(PRICE);
			moves = data.GetInt(MOVES);

			JSONArray boostsData = data.GetCollection(BOOSTS);

			for (int i = 0; i < boostsData.Count; i++)
			{
				string boostString = boostsData[i].AsString();
				BoostType newBoost = EnumUtils.ParseEnum<BoostType> (boostString);

				boosts.Add(newBoost);
			}
		}
	}
}
