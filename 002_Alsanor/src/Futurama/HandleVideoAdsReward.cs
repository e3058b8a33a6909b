/*
 * Applies one video-ad reward, doubled while the DoubleAdSpinReward event is current, then saves
 * the user and refreshes the UI. Boosts and currency are added to, lives are capped at the
 * maximum, unlimited lives are converted from minutes to seconds, and cards are queued to claim.
 */
using strange.extensions.command.impl;
using System;

namespace Alsanor.Futurama
{
	public class HandleVideoAdsReward : Command
	{
		[Inject] public Reward reward { get; set; }
		[Inject] public IUser user { get; set; }
		[Inject] public SaveUserSignal saveUser { get; set; }
		[Inject] public ILives lives { get; set; }
		[Inject] public UpdateAppUISignal updateAppUI { get; set; }
		[Inject] public BeginUnlimitedLivesSignal beginUnlimitedLives { get; set; }
		[Inject] public IEvents events { get; set; }
		[Inject] public ICollections collections { get; set; }

		public override void Execute()
		{
			Log.InfoFormat("HANDLE VIDEO ADS REWARD: REWARDING - {0},{1}", reward.name, reward.amount);

			int amount = reward.amount;
			if (events.currentEventType == EventTypeId.DoubleAdSpinReward)
			{
				Log.Info("HANDLE VIDEO ADS REWARD: EVENT ACTIVE -> DOUBLING REWARD");
				amount *= 2;
			}

			switch (reward.name)
			{
				case RewardId.Spheroboom:
					user.GetBoostData(BoostType.TileClear).amount += amount;
					break;

				case RewardId.Doomlivery:
					user.GetBoostData(BoostType.SuperDroneDelivery).amount += amount;
					break;

				case RewardId.FishyMeal:
					user.GetBoostData(BoostType.SuperDroneBulletBombRainbow).amount += amount;
					break;

				case RewardId.Cash:
					user.currency += amount;
					break;

				case RewardId.UnlimitedLives:
					beginUnlimitedLives.Dispatch(amount * 60);
					break;

				case RewardId.Lives:
					// The add is capped. For example, max 5, lives 4 and amount 3 give 5.
					user.lives = Math.Min(lives.maxLives, user.lives + amount);
					break;

				// Common and uncommon ids use the tier-or-above lookup, while rare and higher ids
				// use the exact-tier lookup. Both take the tier from the reward id and use the
				// same predicate for duplicates or already-queued cards.
				case RewardId.CardCommon:
				case RewardId.CardUncommon:
					// One card is queued per unit of amount, so a doubled reward queues twice as
					// many.
					for (int i = 0; i < amount; i++)
					{
						var card = collections.GetRandomCardInTierOrAbove(reward.name.ToCardTier(), cardId => collections.IsDuplicate(cardId) || user.collectionsData.cardsToClaim.Contains(cardId));
						user.collectionsData.cardsToClaim.Add(card.id);
					}	
					break;

				case RewardId.CardRare:
				case RewardId.CardVeryRare:
				case RewardId.CardLegendary:
					for (int i = 0; i < amount; i++)
					{
						var card = collections.GetRandomCardInTier(reward.name.ToCardTier(), cardId => collections.IsDuplicate(cardId) || user.collectionsData.cardsToClaim.Contains(cardId));
						user.collectionsData.cardsToClaim.Add(card.id);
					}
					break;

				// Ids not listed, such as the pack rewards, log a warning, and the user is still
				// saved.
				default:
					Log.Warning("HANDLE VIDEO ADS REWARD: UNSUPPORTED REWARD GIVEN");
					break;
			}

			saveUser.Dispatch(true);
			updateAppUI.Dispatch();
		}

		public class Reward
		{
			public RewardId name { get; set; }
			public int amount { get; set; }
		}
	}
}
