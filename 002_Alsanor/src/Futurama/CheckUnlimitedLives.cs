/*
 * Checks the stored unlimited-lives timestamps against the clock and writes the user to disk when
 * they change. If the last-seen time is later than now, both fields are reset to 0. Otherwise,
 * while the end time is still ahead, the last-seen time moves to now.
 */
using strange.extensions.command.impl;
using Alsanor.ThreadSafe;

namespace Alsanor.Futurama
{
	public class CheckUnlimitedLives : Command
	{
		[Inject] public IUser user { get; set; }
		[Inject] public IUserDataService userDataService { get; set; }

		public override void Execute()
		{
			Log.InfoFormat("UNILIMITED LIVES : CHECKING UNLIMITED LIVES ( LAST {0}, END {1}, NOW {2} )",
			               user.unlimitedLivesLast, user.unlimitedLivesEnd, Time.EpochTime());

			bool shouldSaveUserToDisk = false;
			if (IsCurrentTimeLessThanPrevious(user.unlimitedLivesLast))
			{
				Log.Warning("UNILIMITED LIVES : INVALID LAST UNLIMITED LIVES - RESETTING");
				user.unlimitedLivesEnd = 0;
				user.unlimitedLivesLast = 0;

				shouldSaveUserToDisk = true;
			}
			else if (IsCurrentTimeLessThanEnd(user.unlimitedLivesEnd))
			{
				Log.InfoFormat("INIT USER : UNLIMITED LIVES ACTIVE");

				user.unlimitedLivesLast = Time.EpochTime();

				shouldSaveUserToDisk = true;
			}

			if (shouldSaveUserToDisk)
			{
				// The write goes through the user data service rather than the save signal.
				// Nothing is written when neither branch applied.
				userDataService.WriteToDisk(user.ExportLocal());
			}
		}

		private bool IsCurrentTimeLessThanPrevious(int previous)
		{
			bool lessThanPrevious = false;
			if (Time.EpochTime() < previous)
			{
				lessThanPrevious = true;
			}

			return lessThanPrevious;
		}

		private bool IsCurrentTimeLessThanEnd(int endTime)
		{
			bool lessThanEnd = false;
			if (Time.EpochTime() < endTime)
			{
				lessThanEnd = true;
			}

			return lessThanEnd;
		}
	}
}
