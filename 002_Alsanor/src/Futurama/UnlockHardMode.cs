/*
 * Marks the current hard mode as finished if it isn't already, moves progress to world 0, level -1
 * of the next hard mode and turns hard mode on. It then dispatches save with false, which SaveUser
 * reads as localOnly, so the save also syncs, and starts a first session.
 */
using System;
using strange.extensions.command.impl;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
	public class UnlockHardMode : Command
	{
		[Inject]
		public IUser user { get; set; }

		[Inject]
		public SaveUserSignal saveUser { get; set; }

		[Inject]
		public InitFirstSessionSignal initFirstSession { get; set; }

		public override void Execute()
		{
			if (!user.progressMarkers.IsSetInHardMode(user.GetCurrentHardMode(),
				"finished"))
			{
				user.progressMarkers.AddToHardMode(user.GetCurrentHardMode(), "finished");
			}

			user.levelProgress = new Progress {
				hardMode = user.levelProgress.hardMode + 1,
				world = 0,
				level = -1
			};

			user.hardModeActive = true;
			bool forceSync = false;
			saveUser.Dispatch(forceSync);
			initFirstSession.Dispatch();
		}
	}
}
