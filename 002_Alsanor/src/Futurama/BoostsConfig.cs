/*
 * Reads boost settings from JSON. BoostConfig parses one boost's type, recharge time, gift amount,
 * introduction level, context and price packages. BoostsConfig rebuilds a map from boost type to
 * its BoostConfig on each Update. That map is then queried for a single type, for the boosts
 * introduced at or before a level, or for the boost introduced exactly at a level.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class BoostConfig : IUpdateable
	{
		private const string TYPE_KEY = "type";
		private const string RECHARGE_DURATION_KEY = "rechargeDuration";
		private const string PACKAGES_KEY = "packages";
		private const string PRICE_KEY = "price";
		private const string AMOUNT_KEY = "amount";
		private const string GIFT_AMOUNT_KEY = "giftAmount";
		private const string INTRODUCTION_LEVEL_KEY = "introductionLevel";
		private const string CONTEXT_KEY = "context";
		private const int BOOST_DEACTIVATED_INDEX = -1;
		public BoostType type { get; set; }
		public int rechargeDuration { get; set; }
		public int giftAmount { get; set; }
		public Package[] packages { get; set; }
		public BoostContext context { get; set; }
		public int introductionLevel { get; set; }

		public struct Package
		{
			public int price;
			public int amount;
			public int discount;
		}

		public void Update(JSONNode data)
		{
			type = EnumUtils.ParseEnum<BoostType>(data.GetString(TYPE_KEY));
			rechargeDuration = data.GetInt(RECHARGE_DURATION_KEY);

			JSONArray packagesData = data.GetCollection(PACKAGES_KEY);
			packages = new Package[packagesData.Count];
			for (int i = 0; i < packages.Length; i++)
			{
				packages[i] = new Package
				{
					price = packagesData[i].GetInt(PRICE_KEY),
					amount = packagesData[i].GetInt(AMOUNT_KEY)
				};
			}

			// Each package's discount compares its per-unit price with the first package's, in
			// whole percent truncated toward zero. Example: first package 10 for 1 (10 each),
			// second 40 for 5 (8 each), giving (8-10)/10*100 = -20. Cheaper bundles therefore get
			// negative values, and the first package is always 0.
			if (packages.Length > 0)
			{
				float valueForMoney = (float) packages[0].price/packages[0].amount;
				packages[0].discount = 0;

				for (int i = 1; i < packages.Length; i++)
				{
					float vfm = (float)packages[i].price/packages[i].amount;
					packages[i].discount = (int)((vfm - valueForMoney)/valueForMoney*100f);
				}
			}

			giftAmount = data.GetInt(GIFT_AMOUNT_KEY);
			introductionLevel = data.GetInt (INTRODUCTION_LEVEL_KEY);
			context = EnumUtils.ParseEnum<BoostContext>(data.GetString (CONTEXT_KEY));
		}
		
		/// <summary>
		/// Maps a boost type (the argument, not the type property) to its plural name key. Types
		/// without a case log a warning and return null.
		/// </summary>
		public string GetPluralLocaleString(BoostType type)
		{
			string key = null;

			switch(type)
			{
				case BoostType.SuperDroneBulletBombRainbow:
				key = "boosts_name_plural_SuperDroneBulletBombRainbow";
				break;
			case BoostType.PrechargeCompanion:
				key = "boosts_name_plural_PrechargeCompanion";
				break;
			case BoostType.ColorSort:
				key = "boosts_name_plural_ColorSort";
				break;
			case BoostType.Hailstorm:
				key = "boosts_name_plural_Hailstorm";
				break;
			case BoostType.TileClear:
				key = "boosts_name_plural_TileClear";
				break;
			case BoostType.SuperDroneDelivery:
				key = "boosts_name_plural_SuperDroneDelivery";
				break;
			default:
				Log.Warning("INVALID PLAURAL KEY FOUND FOR BOOST: " + type);
				break;
			}

			return key;
		}
		

	}

	public class BoostsConfig : IBoostsConfig, IUpdateable
	{
		private const string KEY_BOOSTS = "boosts";

		private readonly IDictionary<BoostType, BoostConfig> _boosts = new Dictionary<BoostType, BoostConfig>();

		public IDictionary<BoostType, BoostConfig> boosts
		{
			get { return _boosts; }
		}

		public void Update(JSONNode data)
		{
			InitBoostConfig(data.GetCollection(KEY_BOOSTS));
		}


		/// <summary>
		/// Clears and refills the map. Two entries with the same type leave the later one in place.
		/// </summary>
		private void InitBoostConfig(IList<JSONNode> list)
		{
			_boosts.Clear();

			foreach (JSONNode boost in list)
			{
				var config = new BoostConfig();
				config.Update(boost);
				_boosts[config.type] = config;
			}
		}

		/// <summary>
		/// Uses the dictionary indexer, so a type absent from the config throws
		/// KeyNotFoundException.
		/// </summary>
		public BoostConfig GetConfig(BoostType type)
		{
			return _boosts[type];
		}

		/// <summary>
		/// Levels are compared as the single integer Progress.ToInt gives for world and level, so
		/// introductionLevel is read on that same scale. A boost whose introductionLevel equals the
		/// level counts as unlocked.
		/// </summary>
		public List<BoostConfig> GetUnlockedBoosts(int worldIndex, int levelIndex)
		{
			Progress levelProgress = new Progress() { world = worldIndex, level = levelIndex};
			int levelToI = levelProgress.ToInt();
			var unlockedBoosts = new List<BoostConfig>();
			foreach (var booster in _boosts.Values)
			{
				if (booster.introductionLevel <= levelToI)
				{
					unlockedBoosts.Add(booster);
				}
			}
			return unlockedBoosts;
		}

		/// <summary>
		/// Returns the first boost, in dictionary enumeration order, introduced exactly at this
		/// level, or null if there is none.
		/// </summary>
		public BoostConfig FindNewBoostForLevel(int worldIndex, int levelIndex)
		{
			Progress levelProgress = new Progress() { world = worldIndex, level = levelIndex };
			int levelToI = levelProgress.ToInt();
			BoostConfig newBooster = null;
			foreach (var booster in _boosts.Values)
			{
				if (booster.introductionLevel == levelToI)
				{
					newBooster = booster;
					break;
				}
			}
			return newBooster;
		}
	
	}
}
