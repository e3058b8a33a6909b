/*
 * Copies the level's win conditions into the objectives. Type counts go into a fresh dictionary
 * and color conditions are shared by reference. A minimum score is set only in hard mode,
 * otherwise it is 0.
 */
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public class InitObjectives : Command
	{
		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public IObjectives objectives { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		public override void Execute()
		{
			// This is a copy, so changes through objectives leave the level's own dictionary
			// untouched.
			objectives.typeWinningConditions = new Dictionary<ItemTypeId, int>(level.typeWinningConditions);
			objectives.colorWinningConditions = level.colorWinningConditions;

			if (user.hardModeActive)
			{
				objectives.minScoreWinningCondition = level.GetHardModeObjectiveScore(user.GetCurrentHardMode(), settings.hardModeScoreFactor);
			}
			else
			{
				objectives.minScoreWinningCondition = 0;
			}
		}
	}
}
