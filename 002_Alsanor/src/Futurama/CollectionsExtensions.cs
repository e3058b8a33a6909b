/*
 * Converts card tiers and card states to localization keys by using each enum value as an index
 * into a fixed string array.
 */
namespace Alsanor.Futurama
{
	using UnityEngine;
	using Alsanor.Futurama.Config;

	public static class CollectionsExtensions
	{
		/// <summary>
		/// Entry order must match the Tier values 0 to 4; an undefined value throws
		/// IndexOutOfRangeException.
		/// </summary>
		private static string[] tierLocaKeys = new string[]
		{
			"ui_collectible_rarity_common",
			"ui_collectible_rarity_uncommon",
			"ui_collectible_rarity_rare",
			"ui_collectible_rarity_veryrare",
			"ui_collectible_rarity_legendary"
		};

		/// <summary>
		/// Indexed by the State value, so entries follow the State enum's order.
		/// </summary>
		private static string[] cardStateLocaKeys = new string[]
		{
			"ui_collectible_state_uncollected",
			"ui_collectible_state_traded",
			"ui_collectible_state_collected",
			"ui_collectible_state_traded",
			"ui_collectible_state_locked"
		};

		public static string ToLocaKey(this Collection.Card.Tier tier)
		{
			return tierLocaKeys[(int)tier];
		}

		public static string ToLocaKey(this Collection.Card.State state)
		{
			return cardStateLocaKeys [(int)state];
		}
	}
}
