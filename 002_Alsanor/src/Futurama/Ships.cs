/*
 * Holds the level at which ships unlock and the list of ship entries parsed from JSON. Update
 * replaces unlockLevel and rebuilds shipsData from the ships collection, creating one ShipData per
 * element. Each ShipData reads its id and, only when an unlock dictionary is present, its unlock
 * type.
 */
using System.Collections.Generic;
using Alsanor.Utils;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
	public class Ships : IUpdateable, IShips
	{

		private const string UNLOCK_LEVEL_KEY 	= "unlockLevel";
		private const string SHIPS_COLLECTION_KEY = "ships";

		public class ShipData : IUpdateable
		{
			public const string ID_KEY = "id";
			public const string UNLOCK_KEY = "unlock";
			public const string UNLOCK_TYPE_KEY = "type";
			public const string UNLOCK_SUBTYPE_KEY = "subtype";

			public ShipId shipId;
			public UnlockType unlockType;
			public string collectionId;

			public void Update(JSONNode data)
			{
				shipId = EnumUtils.ParseEnum<ShipId> (data.GetString (ID_KEY));

				var unlockData = data.GetDictionary (UNLOCK_KEY);
				// Without an unlock dictionary, unlockType keeps its default, which is None on a
				// new entry.
				if (unlockData != null) {
					unlockType = EnumUtils.ParseEnum<UnlockType> (unlockData.GetString (UNLOCK_TYPE_KEY));
					// Only the Collections unlock type reads a subtype, stored as collectionId;
					// for other types collectionId stays null on a freshly built entry.
					switch (unlockType) {
						case UnlockType.Collections:
							collectionId = unlockData.GetString (UNLOCK_SUBTYPE_KEY);
							break;
					}
				}
			}
		}

		public enum UnlockType
		{
			None,
			Collections,
			FacebookLogin,
		}

		public Progress unlockLevel { get; private set; }

		public List<ShipData> shipsData { get; private set; }

		public Ships()
		{
			shipsData = new List<ShipData>();
			unlockLevel = new Progress();
		}

		public void Update(JSONNode data)
		{
			unlockLevel = new Progress(data.GetInt(UNLOCK_LEVEL_KEY));
			shipsData.Clear();
			var shipsDataCollection = data.GetCollection(SHIPS_COLLECTION_KEY);
			if (shipsDataCollection != null)
			{
				foreach (JSONNode shipDataJSON in shipsDataCollection)
				{
					var shipData = new ShipData ();
					shipData.Update (shipDataJSON);
					shipsData.Add (shipData);
				}
			}
		}
	}
}
