using Alsanor.Foundation.Json;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Boost inventory entry, read from and written to JSON under the amount keys.
	/// </summary>
	public class BoostData
	{
		private const string AMOUNT_KEY = "amount";
		private const string AMOUNT_PURCHASED_KEY = "amountPurchased";

		/// <summary>
		/// The amount of boosts the player owns. 
		/// </summary>
		public int amount { get; set; }

		/// <summary>
		/// The amount of boosts the player has purchased. 
		/// </summary>
		public int amountPurchased { get; set; }

		/// <summary>
		/// Flag indicating if the boost is currently unlimited.
		/// </summary>
		/// <value><c>true</c> if currently unlimited; otherwise, <c>false</c>.</value>
		public bool currentlyUnlimited { get; set; }

		/// <summary>
		/// Missing keys read as 0. currentlyUnlimited is neither read nor written here.
		/// </summary>
		public void Update(JSONNode data)
		{
			amount = data.GetInt(AMOUNT_KEY, 0);
			amountPurchased = data.GetInt(AMOUNT_PURCHASED_KEY, 0);
		}

		/// <summary>
		/// Writes the same keys that Update reads, so the export can be loaded back.
		/// </summary>
		public IDictionary<string,int> Export()
		{
			var dict = new Dictionary<string, int>();
			dict[AMOUNT_KEY] = amount;
			dict[AMOUNT_PURCHASED_KEY] = amountPurchased;
			return dict;
		}
	}
}
