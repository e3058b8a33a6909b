/*
 * Applies one diamond-spin reward, then saves the user and refreshes the UI whether or not the
 * reward was supported. The amount doubles while the DoubleAdSpinReward event is current. The
 * reward id picks the target: boost counters, a timed unlimited-lives grant, card packs whose
 * cards are queued to claim, or unlimited-boost signals. Unsupported ids only log a warning.
 */
using strange.extensions.command.impl;
using System;

namespace Alsanor.Futurama
{
	public class HandleDiamondSpinReward : Command
	{
		[Inject] public Reward reward { get; set; }
		[Inject] public IUser user { get; set; }
		[Inject] public SaveUserSignal saveUser { get; set; }
		[Inject] public ILives lives { get; set; }
		[Inject] public UpdateAppUISignal updateAppUI { get; set; }
		[Inject] public BeginUnlimitedLivesSignal beginUnlimitedLives { get; set; }
		[Inject] public ICollections collections { get; set; }
		[Inject] public IUIState uiState { get; set; }
		[Inject] public BeginUnlimitedBoostSignal beginUnlimitedBoost { get; set; }
		[Inject] public IEvents events { get; set; }

		public override void Execute()
		{
			Log.InfoFormat("HANDLE DIAMOND REWARD: REWARDING - {0},{1}", reward.name, reward.amount);

			int amount = reward.amount;
			// Doubling happens before the switch, so every branch sees it, including the lives
			// minutes and the pack count.
			if (events.currentEventType == EventTypeId.DoubleAdSpinReward)
			{
				Log.Info("HANDLE DIAMOND REWARD: EVENT ACTIVE -> DOUBLING REWARD");
				amount *= 2;
			}

			switch (reward.name)
			{
				case RewardId.Spheroboom:
					user.GetBoostData(BoostType.TileClear).amount += amount;
					break;

				case RewardId.Doomba:
					user.GetBoostData(BoostType.Hailstorm).amount += amount;
					break;

				case RewardId.Superslurm:
					user.GetBoostData(BoostType.PrechargeCompanion).amount += amount;
					break;

				// A single booster pack adds the amount to three separate boost types.
				case RewardId.BoosterPack:
					user.GetBoostData(BoostType.SuperDroneBulletBombRainbow).amount += amount;
					user.GetBoostData(BoostType.ColorSort).amount += amount;
					user.GetBoostData(BoostType.SuperDroneDelivery).amount += amount;
					break;

				case RewardId.UnlimitedLives:
					// Minutes are converted to seconds. For example, 15 doubled to 30 dispatches
					// 1800.
					beginUnlimitedLives.Dispatch(amount * 60);
					break;

				case RewardId.RegularPack:
					// Opens one pack per unit of amount. Each tier in the pack's content yields
					// one card queued on the user. The predicate flags duplicates and cards
					// already queued, including cards queued earlier in this loop. These cards are
					// not added to the UI next-claim list.
					for (int i = 0; i < amount; i++)
					{
						var pack = collections.GetCardPack("pack001");

						foreach (var tier in pack.content)
						{
							var card = collections.GetRandomCardInTierOrAbove(tier, cardId => collections.IsDuplicate(cardId) || user.collectionsData.cardsToClaim.Contains(cardId));
							user.collectionsData.cardsToClaim.Add(card.id);
						}
					}
					break;

				// Works the same as the regular pack, but reads pack id pack002.
				case RewardId.PremiumPack:
					for (int i = 0; i < amount; i++)
					{
						var pack = collections.GetCardPack("pack002");

						foreach (var tier in pack.content)
						{
							var card = collections.GetRandomCardInTierOrAbove(tier, cardId => collections.IsDuplicate(cardId) || user.collectionsData.cardsToClaim.Contains(cardId));
							user.collectionsData.cardsToClaim.Add(card.id);
						}
					}
					break;

				case RewardId.UnlimitedFishyMeal:
					// The amount is passed unchanged here; it is not converted to seconds as it is
					// for lives.
					beginUnlimitedBoost.Dispatch(BoostType.SuperDroneBulletBombRainbow, amount);
					break;

				case RewardId.UnlimitedSuperSlerm:
					beginUnlimitedBoost.Dispatch(BoostType.PrechargeCompanion, amount);
					break;

				case RewardId.UnlimitedCompulseez:
					beginUnlimitedBoost.Dispatch(BoostType.ColorSort, amount);
					break;

				// These ids are listed but reach the same warning as unknown ids.
				case RewardId.Doomlivery:
				case RewardId.Cash:
				case RewardId.FishyMeal:
				case RewardId.CardCommon:
				case RewardId.CardUncommon:
				case RewardId.CardRare:
				case RewardId.CardVeryRare:
				case RewardId.CardLegendary:
				case RewardId.FreeCashSpin:
				default:
					Log.Warning("HANDLE DIAMOND SPIN REWARD: UNSUPPORTED REWARD GIVEN " + reward.name);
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
