/*
 * Refills the user's lives to the configured maximum, records a progress marker, refreshes the UI,
 * plays a sound and saves the user, in that order.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class AddLivesTutorial : Command
	{
		[Inject] public IUser user { get; set; }
		[Inject] public ILives lives { get; set; }
		[Inject] public SaveUserSignal saveUser { get; set; }
		[Inject] public UpdateAppUISignal updateAppUI { get; set; }
		[Inject] public IAudioService audioService { get; set; }

		public override void Execute()
		{
			user.lives = lives.maxLives;
			user.progressMarkers.AddToNormal("FreeLivesClaimed");

			updateAppUI.Dispatch();

			audioService.Play(AudioId.SpendCurrency);
			saveUser.Dispatch(false);
		}
	}
}
