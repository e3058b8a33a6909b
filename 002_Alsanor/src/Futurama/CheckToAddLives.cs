/*
 * Regenerates lives, one per refill interval elapsed since nextLifeAt, up to the maximum, and
 * saves only when something changed.
 */
using strange.extensions.command.impl;
using Alsanor.ThreadSafe;

namespace Alsanor.Futurama
{
	public class CheckToAddLives : Command
	{
		[Inject] public IUser user { get; set; }
		[Inject] public ILives lives { get; set; }
		[Inject] public SaveUserSignal saveUser { get; set; }
		
		public override void Execute()
		{
			var now = Time.EpochTime();
			bool dataChanged = false;
			// For example, nextLifeAt 100, interval 60 and now 230 grant three lives, and
			// nextLifeAt ends at 280.
			while (user.lives < lives.maxLives && user.nextLifeAt <= now)
			{
				++user.lives;
				user.nextLifeAt += lives.livesRefillTimeSeconds;
				dataChanged = true;
			}
			if (dataChanged)
			{
				saveUser.Dispatch(true);
			}
		}
	}
}
