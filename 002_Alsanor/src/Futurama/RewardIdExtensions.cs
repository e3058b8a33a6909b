/*
 * Classifies reward ids as boosts, single cards or card packs, and maps card rewards to a
 * collection card tier; ToCardTier calls IsCard to decide whether to map.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	public static class RewardIdExtensions
	{
		public static bool IsBoost(this RewardId reward)
		{
			return reward == RewardId.Spheroboom
				|| reward == RewardId.Doomlivery
				|| reward == RewardId.Superslurm
				|| reward == RewardId.Doomba
				|| reward == RewardId.BoosterPack
				|| reward == RewardId.FreeCashSpin
				|| reward == RewardId.FishyMeal;
		}

		public static bool IsCard(this RewardId reward)
		{
			return reward == RewardId.CardCommon
				|| reward == RewardId.CardUncommon
				|| reward == RewardId.CardRare
				|| reward == RewardId.CardVeryRare
				|| reward == RewardId.CardLegendary;
		}

		public static bool IsCardPack(this RewardId reward)
		{
			return reward == RewardId.PremiumPack || reward == RewardId.RegularPack;
		}

		public static Collection.Card.Tier ToCardTier(this RewardId reward)
		{
			// Non-card rewards, packs included, return Common, so a Common result alone does not
			// prove the reward was a card.
			var tier = Collection.Card.Tier.Common;
			if (reward.IsCard())
			{
				switch (reward)
				{
				case RewardId.CardCommon : tier = Collection.Card.Tier.Common; break;
				case RewardId.CardUncommon: tier = Collection.Card.Tier.Uncommon; break;
				case RewardId.CardRare: tier = Collection.Card.Tier.Rare; break;
				case RewardId.CardVeryRare: tier = Collection.Card.Tier.VeryRare; break;
				// IsCard leaves CardLegendary as the only value reaching this default.
				default: tier = Collection.Card.Tier.Legendary; break;
				}
			}
			return tier;
		}
	}
}
