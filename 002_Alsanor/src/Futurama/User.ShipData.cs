/*
 * Holds the chosen ship skin and the unlocked skins, reading and writing both in JSON as integer
 * enum values.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Foundation.Json.Mutable;

namespace Alsanor.Futurama
{
	public partial class User
	{
		/// <summary>
		/// The ship skin in use and the skins unlocked; the default ship is always unlocked.
		/// </summary>
		public class ShipData
		{
			public ShipData()
			{
				Update(null);
			}

			public ShipId currentShipSkin { get; set; }
			public List<ShipId> unlockedShipSkins { get; set; }

			public void Update(JSONNode data)
			{
				data = data ?? JSON.Factory.CreateObjectAsNode();
				// A missing key selects ShipId.Default.
				currentShipSkin = (ShipId) data.GetInt("currentShipSkin", (int) ShipId.Default);
				unlockedShipSkins = ReadList(data.GetCollection("unlockedShipSkins"), node => (ShipId) node.AsInt());
				// Default is inserted at the front when absent, so even an empty or missing list
				// leaves it unlocked after every Update, including the constructor's.
				if (!unlockedShipSkins.Contains(ShipId.Default))
				{
					unlockedShipSkins.Insert(0, ShipId.Default);
				}
			}

			public JSONNode Export()
			{
				var skins = new List<int>();
				foreach (var skin in unlockedShipSkins)
				{
					skins.Add((int) skin);
				}

				var node = JSON.Factory.CreateObjectAsNode();
				node.Add("currentShipSkin", (int) currentShipSkin);
				node.Add("unlockedShipSkins", skins);
				return node;
			}
		}
	}
}
