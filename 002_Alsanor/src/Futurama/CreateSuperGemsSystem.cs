/*
 * Turns a CreatingSuperGem request into a special item. The match count is checked against the
 * round's special lengths for rainbow, then bomb, then bullet. The matching factory init is
 * applied, the item is placed on the Items layer at the stored index, and an Appear event is
 * queued.
 */
using Entitas;
using VoBSystems.AudioService.Api;

namespace Alsanor.Futurama
{
	public class CreateSuperGemsSystem : FuturamaSystem
	{
		public CreateSuperGemsSystem() { }

		[Inject]
		public IItemFactory itemFactory { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public IRound round { get; set; }

		[Inject]
		public ILastRoundStatistics lastRoundStatistics { get; set; }

		[Inject]
		public IAudioService audioService { get; set; }

		protected override int[] GetTypeIds()
		{
			return new int[] { CId.CreatingSuperGem };
		}

		protected override void Process(Entity item)
		{
			// RemoveComponent returns the removed component, so its count and index stay readable
			// after the entity loses it.
			var creatingSuperGem = item.RemoveComponent<CreatingSuperGem>(CId.CreatingSuperGem);

			var count = creatingSuperGem.count;
			var index = creatingSuperGem.index;

			// The first length the count reaches wins. With lengths 5, 4 and 3, a count of 4 gives
			// a bomb.
			if (count >= round.GetSpecialLength(ItemTypeId.Rainbow))
			{
				itemFactory.InitRainbow(item, index);
				lastRoundStatistics.rainbowsCreated++;
			}
			else if (count >= round.GetSpecialLength(ItemTypeId.Bomb))
			{
				itemFactory.InitBomb(item, index);
				lastRoundStatistics.bombsCreated++;
			}
			else if (count >= round.GetSpecialLength(ItemTypeId.Bullet))
			{
				itemFactory.InitBullet(item, index);
				lastRoundStatistics.bulletsCreated++;
			}

			// This runs even if no branch matched, so a count below every length still places the
			// item and shows it appearing.
			board.SetItemAt(LayerId.Items, item, index);

			ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			ItemEvents.Event itemEvent = new ItemEvents.Event { id = ItemEventId.Appear };
			itemEvents.events.Add(itemEvent);
		}
	}
}
