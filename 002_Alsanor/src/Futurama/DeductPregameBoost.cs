/*
 * Settles the boosts used before the round. For each executed type except RainbowDaysEvent, one
 * unit is deducted unless the current level is that boost's introduction level or the user has
 * unlimited use active, and the round statistics are updated either way. The executed list is then
 * cleared and the user is saved with the server flag set.
 */
using System;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class DeductPregameBoost : Command
	{
		[Inject] public IPregameBoost pregameBoosts { get; set; }
		[Inject] public IUser user { get; set; }
		[Inject] public ILastRoundStatistics lastRoundStatistics { get; set; }
		[Inject] public ILevelDataProvider levelDataProvider { get; set; }
		[Inject] public IBoostsConfig boostsConfig { get; set; }
		[Inject] public SaveUserSignal saveUser { get; set; }
		
		public override void Execute()	
		{
			foreach(var type in pregameBoosts.executedBoosts)
			{
				if (type == BoostType.RainbowDaysEvent) continue;
				
				var boostData = user.GetBoostData(type);
				if (boostsConfig.GetConfig(type).introductionLevel != levelDataProvider.currentLevelProgress.ToInt())
				{
					if (!user.unlimitedBoostActive.ContainsKey(type) || !user.unlimitedBoostActive[type])
						boostData.amount = Math.Max(0, boostData.amount - 1);
				}
				// Usage is counted even on the introduction level or with unlimited use, when no
				// unit was deducted.
				UpdatedLastRoundStatistics(type, boostData);
			}
			pregameBoosts.executedBoosts.Clear();
            const bool saveToServer = true;
            saveUser.Dispatch(saveToServer);
		}

		private void UpdatedLastRoundStatistics(BoostType type, BoostData boostData)
		{
			int usage = 0;
			// When the key is missing, TryGetValue leaves usage at 0, so the first use records 1.
			lastRoundStatistics.boostsUsed.TryGetValue(type, out usage);
			lastRoundStatistics.boostsUsed[type] = usage + 1;

			// While purchased units remain, the use also counts as a purchased use and one
			// purchased unit is consumed.
			if (boostData.amountPurchased > 0)
			{
				usage = 0;
				lastRoundStatistics.purchasedBoostsUsed.TryGetValue(type, out usage);
				lastRoundStatistics.purchasedBoostsUsed[type] = usage + 1;
				boostData.amountPurchased--;
			}
		}
	}
}
