/*
 * Animates a board reshuffle by picking one random item's board index as a gathering point. Each
 * item gets a 0.5 s base delay and two move requests, one from its own index to that point and one
 * back. Neither move updates the board position. An empty list only logs a warning.
 */
using System.Collections.Generic;
using Entitas;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class AnimateReshuffle : strange.extensions.command.impl.Command
	{
		[Inject]
		public List<Entity> items { get; set; }

		[Inject]
		public MoveItemToSignal moveItemTo { get; set; }

		public override void Execute ()
		{
			if (items.Count < 1) {
				Log.Warning ("CANNOT ANIMATE RESHUFFLE WITHOUT ITEMS!");
				return;
			}
			var randomItemIndex = SeededRandom.NextInt (items.Count);
			var origin = items [randomItemIndex].GetComponent<BoardPosition> (CId.BoardPosition).index;
			var duration = 0.5f;
			foreach(var item in items) {
				item.EnsureComponent<Delay> (CId.ItemEventsBaseDelay).delay = duration;
				var index = item.GetComponent<BoardPosition> (CId.BoardPosition).index;
				MoveTo (item, index, origin, duration);
				MoveTo (item, origin, index, duration);
			}
		}

		/// <summary>
		/// Dispatches a single move request with updateBoardPosition false. Both callers here leave
		/// shoudldBounce at its default of false.
		/// </summary>
		protected void MoveTo(Entity item, int originIndex, int targetIndex, float duration, bool shoudldBounce = false) {
			moveItemTo.Dispatch((new MoveItemData {
				duration = duration,
				item = item,
				originIndex = originIndex,
				targetIndex = targetIndex,
				shouldBounce = shoudldBounce,
				updateBoardPosition = false
			}));
		}
	}
}
