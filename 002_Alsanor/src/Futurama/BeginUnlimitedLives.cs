/*
 * Extends the unlimited-lives window by timeInSeconds, records now as the last-seen time, then
 * saves the user and refreshes the UI.
 */
using System;
using strange.extensions.command.impl;
using Alsanor.ThreadSafe;

namespace Alsanor.Futurama
{
	public class BeginUnlimitedLives : Command
	{
		[Inject] public int timeInSeconds { get; set; }
		[Inject] public IUser user { get; set; }
		[Inject] public SaveUserSignal saveUser { get; set; }
		[Inject] public UpdateAppUISignal updateAppUI { get; set; }

		public override void Execute()
		{
			Log.Info("UNLIMITED LIVES : BEGIN - " + timeInSeconds);

			// The extension starts from whichever is later, the stored end or now. For example,
			// end 1000, now 900 and 600 seconds give 1600.
			var timeEnd = Math.Max(user.unlimitedLivesEnd, Time.EpochTime()) + timeInSeconds;
			user.unlimitedLivesEnd = timeEnd;
			user.unlimitedLivesLast = Time.EpochTime();

			saveUser.Dispatch(true);
			updateAppUI.Dispatch();
		}
	}
}
