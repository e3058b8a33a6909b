/*
 * Holds the shop configuration parsed from JSON: the default tab, whether the tab bar is disabled,
 * bundles keyed by bundle id, and item lists keyed by tab name. Update clears both maps and
 * rebuilds them, building each ShopBundle and ShopItem from its own node. While loading, it
 * records the first bundle it meets that offers a CurrencySubscription reward as the daily bucks
 * bundle. GetBundleByProductId then searches the loaded bundles by store product id.
 */
#region

using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Utils;

#endregion

namespace Alsanor.Futurama
{
	public class Shop : IUpdateable , IShop
	{
		#region Constructor
		
		public Shop()
		{
			shopBundles = new Dictionary<string, ShopBundle> ();
			shopItems = new Dictionary<string, List<ShopItem>> ();
		}
		
		#endregion

		public const string CURRENCY_TAB = "currency";
		public const string CARDS_TAB = "cards";
		public const string BOOST_TAB = "boost";

		private const string DEFAULT_TAB_KEY = "defaultTab";
		private const string TAB_BAR_DISABLED_KEY = "tabBarDisabled";
		private const string SHOP_BUNDLES_KEY = "bundles";
		private const string SHOP_ITEMS_KEY = "items";

		#region Properties

		public string defaultTab { get; private set;}
		public bool tabBarDisabled { get; private set;}

		public Dictionary<string,ShopBundle> shopBundles { get ; private set ; }

		public Dictionary<string,List<ShopItem>> shopItems { get ; private set ; }

		public ShopBundle.Reward dailyBucksConfig { get; private set ; }

		public ShopBundle dailyBucksBundle { get; private set ; }

		#endregion

		#region IUpdateable implementation
		
		public void Update (JSONNode data)
		{
			defaultTab 		= data.GetString (DEFAULT_TAB_KEY, string.Empty);
			tabBarDisabled 	= data.GetBoolean (TAB_BAR_DISABLED_KEY);

			shopBundles.Clear ();
			shopItems.Clear ();

			var shopBundlesCollection = data.GetCollection (SHOP_BUNDLES_KEY);
			if (shopBundlesCollection != null)
			{
				foreach (JSONNode bundleData in shopBundlesCollection)
				{
					var bundle = new ShopBundle ();
					bundle.Update (bundleData);
					// Dictionary.Add throws on a duplicate key, so two bundles with the same id,
					// including two with an empty id, stop the load.
					shopBundles.Add (bundle.id, bundle);

					// This is only set while it is still null, so the first matching bundle in
					// collection order wins.
					if (dailyBucksConfig == null)
					{
						var reward = bundle.rewards.Find (r => r.type == ShopBundle.Reward.Type.CurrencySubscription);
						if (reward != null) {
							dailyBucksConfig = reward;
							dailyBucksBundle = bundle;
						}
					}
				}
			}

			var shopItemsNode = data.GetDictionary (SHOP_ITEMS_KEY);
			if (shopItemsNode != null)
			{
				foreach(KeyValuePair<string, JSONNode> kvp in shopItemsNode)
				{
					var tab = kvp.Key;
					var itemsJSON = kvp.Value.AsCollection ();

					// Each key of the items dictionary names a tab, and its value is read as the
					// collection of items for that tab.
					shopItems [tab] = new List<ShopItem> ();

					foreach (JSONNode itemData in itemsJSON)
					{
						var item = new ShopItem ();
						item.Update (itemData);
						shopItems [tab].Add (item);
					}
				}
			}
		}
		
		#endregion

		#region IShop implementation

		public ShopBundle GetBundleByProductId (string productId)
		{
			if (string.IsNullOrEmpty (productId))
			{
				Log.WarningFormat ("SHOP : ProductId cannot be empty or null!");
				return null;
			}

			ShopBundle shopBundle = null;
			// Linear scan over the bundle map's values: the first bundle whose productId matches
			// is returned, or null when none matches.
			foreach (var bundle in shopBundles.Values)
			{
				if (bundle.productId == productId)
				{
					shopBundle = bundle;
					break;
				}
			}
			return shopBundle;
		}

		#endregion
	}
}
