/*
 * Counts each pending PlaySound down by the frame delta and plays its audio once the delay is no
 * longer positive. It then removes the component, so each request plays once.
 */
using strange.extensions.injector.api;

namespace Alsanor.Futurama
{
	public class PlaySoundSystem : FuturamaSystem
	{
		[Inject]
		public IAudioService audioService { get; set; }

		[Inject]
		public ITimeTicker timeTicker { get; set; }

		protected override int[] GetTypeIds()
		{
			return new int[]
			{
				CId.PlaySound
			};
		}

		protected override void Process(Entitas.Entity item)
		{
			var playSound = item.GetComponent<PlaySound>(CId.PlaySound);
			playSound.delay -= timeTicker.delta;
			// A delay of 0.25 with a delta of 0.1 becomes 0.15, then 0.05, then -0.05, so the
			// sound plays on the third tick.
			if(playSound.delay > 0f)
			{
				return;
			}
			audioService.Play(playSound.audioId);
			item.RemoveComponent(CId.PlaySound);
		}
	}
}
