/*
 * Describes one shop tab entry parsed from JSON: its type, the bundle it points at, an optional
 * boost, and a View used for display. Update derives the view from the type or from the bundle id
 * prefix, and loads a list of ConditionalBundle candidates. For conditional items, BakeConditions
 * later picks the first candidate whose thresholds the player meets. It then turns the item into a
 * plain Bundle or into Unaviable and drops the candidate list.
 */
#region

using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Utils;

#endregion

namespace Alsanor.Futurama
{
	public class ShopItem : IUpdateable
	{
		public enum Type
		{
			Unaviable,
			Bundle,
			Boost,
			ConditionalBundle,
			Offer,
			FavouritBoost
		}

		public enum View
		{
			GenericBundle,
			Currency,
			Boost,
			CardPack,
			Offer,
			DailyBucks,
			BoosterBundle
		}

		public class ConditionalBundle : IUpdateable
		{
			private const string BUNDLE_ID_KEY = "bundleId";
			private const string UNLOCK_LEVEL_KEY = "unlockLevel";
			private const string MIN_TOTAL_USD_SPENT_KEY = "minTotalUSDSpent";

			public string bundleId { get; set; }

			public Progress unlockLevel { get; set; }

			public float minTotalUSDSpent { get; set; }

			public void Update(JSONNode node)
			{
				bundleId = node.GetString (BUNDLE_ID_KEY, string.Empty);
				unlockLevel = new Progress(node.GetInt(UNLOCK_LEVEL_KEY));
				minTotalUSDSpent = node.GetFloat (MIN_TOTAL_USD_SPENT_KEY);
			}
		}

		private const string ID_KEY = "id";
		private const string TYPE_KEY = "type";
		private const string SUBTYPE_KEY = "subtype";
		private const string BUNDLE_ID_KEY = "bundleId";
		private const string IS_POPULAR_KEY = "isPopular";
		private const string CONDITIONAL_BUNDLES_KEY = "conditionalBundles";

		#region Properties

		public string id 			{ get; set; }
		public Type type 			{ get; set; }
		public View view			{ get; set; }
		public string bundleId 		{ get; set; }
		public BoostType boostType 	{ get; set; }
		public bool isPopuplar		{ get; set; }

		private List<ConditionalBundle> _conditionalBundles;

		#endregion

		#region Constructor

		public ShopItem()
		{
		}

		public ShopItem(ShopItem copyFrom)
		{
			id = copyFrom.id;
			type = copyFrom.type;
			view = copyFrom.view;
			bundleId = copyFrom.bundleId;
			boostType = copyFrom.boostType;
			isPopuplar = copyFrom.isPopuplar;
			// This copies the list but shares its ConditionalBundle objects with the source. The
			// source must not be baked, because BakeConditions sets its list to null and the List
			// constructor throws on null.
			_conditionalBundles = new List<ConditionalBundle> (copyFrom._conditionalBundles);
		}

		#endregion

		#region IUpdateable implementation

		public void Update (JSONNode data)
		{
			id 			= data.GetString(ID_KEY, string.Empty);
			// A missing type key parses as Bundle.
			type 		= EnumUtils.ParseEnum<Type> (data.GetString (TYPE_KEY, Type.Bundle.ToString ()));
			bundleId 	= data.GetString (BUNDLE_ID_KEY, string.Empty);
			isPopuplar 	= data.GetBoolean (IS_POPULAR_KEY, false);

			if (type == Type.Boost || type == Type.FavouritBoost)
			{
				boostType = EnumUtils.ParseEnum<BoostType> (data.GetString (SUBTYPE_KEY, BoostType.None.ToString()));
				view = View.Boost;
			}
			else if (type == Type.Offer)
			{
				view = View.Offer;
			}
			else if (!string.IsNullOrEmpty(bundleId))
			{
				// For other types the view comes from the bundle id text before the first
				// underscore, passed through UppercaseFirst and parsed as a View name; for
				// example, "currency_pack1" yields "currency". With an empty bundleId the view
				// keeps its prior value.
				var stringId = bundleId.Split ('_');
				if (stringId.Length > 0)
				{
					view = EnumUtils.ParseEnum<View> (StringExtensions.UppercaseFirst (stringId [0]));
				}
			}

			_conditionalBundles = new List<ConditionalBundle> ();
			var conditionalBundlesCollection = data.GetCollection (CONDITIONAL_BUNDLES_KEY);
			if (conditionalBundlesCollection != null) 
			{
				foreach (JSONNode conditionalBundleData in conditionalBundlesCollection) 
				{
					var conditionalBundle = new ConditionalBundle();
					conditionalBundle.Update (conditionalBundleData);
					_conditionalBundles.Add (conditionalBundle);
				}
			}
		}

		public string GetConditionalBundleId(Progress highestUserLevel, float totalUSDSpent)
		{
			var bundleId = string.Empty;
			for (int i = 0, n = _conditionalBundles.Count; i < n; i++)
			{
				var bundle = _conditionalBundles [i];
				// The first candidate in list order that meets both thresholds wins. Example: for
				// candidates (level 10, 5.0, "a") then (level 1, 0, "b"), a level-3 player with 0
				// spent fails "a" on level and gets "b"; with no match the result is empty.
				if (bundle.unlockLevel <= highestUserLevel && bundle.minTotalUSDSpent <= totalUSDSpent)
				{
					bundleId = bundle.bundleId;
					break;
				}
			}

			return bundleId;
		}

		public void BakeConditions(Progress highestUserLevel, float totalUSDSpent)
		{
			// Only ConditionalBundle items change; after a bake the type is no longer
			// ConditionalBundle, so any further call returns here.
			if (type != ShopItem.Type.ConditionalBundle)
				return;

			bundleId = GetConditionalBundleId (highestUserLevel, totalUSDSpent);

			if (!string.IsNullOrEmpty (bundleId)) 
			{
				type = Type.Bundle;

				var stringId = bundleId.Split ('_');
				if (stringId.Length > 0) 
				{
					// Unlike Update, this does not uppercase the prefix, but ParseEnum ignores case,
					// so the bundle id's prefix must match a View name apart from case.
					view = EnumUtils.ParseEnum<View> (stringId [0]);
				}
			} 
			else 
			{
				type = Type.Unaviable;
			}

			// GetConditionalBundleId and the copy constructor both read this list, so neither may
			// be used on a baked item.
			_conditionalBundles = null;
		}
		#endregion
	}
}
