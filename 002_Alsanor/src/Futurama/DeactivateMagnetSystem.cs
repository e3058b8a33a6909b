/*
 * Turns off a magnet once it carries Damage. The magnet's Damage, Blocking and SwapBlocking
 * components are prevented, a Deactivated event with the item's base delay is queued, and the
 * deactivation sound is played.
 */
using Entitas;
using VoBSystems.AudioService.Api;

namespace Alsanor.Futurama
{
	public class DeactivateMagnetSystem : FuturamaSystem
	{
		public DeactivateMagnetSystem() { }

		[Inject]
		public IAudioService audioService { get; set; }

		protected override int[] GetTypeIds()
		{
			return new int[] { CId.Magnet, CId.Damage };
		}

		protected override void Process(Entity item)
		{
			item.PreventComponent(CId.Damage);
			item.PreventComponent(CId.Blocking);
			item.PreventComponent(CId.SwapBlocking);

			ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			ItemEvents.Event itemEvent = new ItemEvents.Event { id = ItemEventId.Deactivated };

			// Only the event gets the base delay.
			itemEvent.AddBaseDelay(item);
			itemEvents.events.Add(itemEvent);

			// The sound goes straight to the audio service instead of through a PlaySound
			// component.
			audioService.Play(AudioId.MagnetDeactivated, CharacterId.Default, -1, 0f, 0f);
		}
	}
}
