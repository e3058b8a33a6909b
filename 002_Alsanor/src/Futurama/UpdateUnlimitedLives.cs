/*
 * Clears an expired unlimited-lives window: once now is past a nonzero end, both timestamps reset
 * to 0 and the user is saved.
 */
using strange.extensions.command.impl;
using Alsanor.ThreadSafe;

namespace Alsanor.Futurama
{
	public class UpdateUnlimitedLives : Command
	{
		[Inject] public IUser user { get; set; }
		[Inject] public SaveUserSignal saveUser { get; set; }

		public override void Execute()
		{
			if (user.unlimitedLivesEnd > 0 && Time.EpochTime() > user.unlimitedLivesEnd)
			{
				user.unlimitedLivesEnd = 0;
				user.unlimitedLivesLast = 0;

				saveUser.Dispatch(true);
			}
		}
	}
}
