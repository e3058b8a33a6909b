/*
 * Builds a map from each color to the board indices that hold an item marked as a color-solving
 * target with that color. Every item at each index, across all layers, is scanned. If several
 * items qualify, the last one's color wins.
 */
using System.Collections.Generic;
using strange.extensions.command.impl;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class FindSolvableColors : Command
	{
		[Inject] public IDictionary<ColorId, IList<int>> map { get; set; }
		[Inject] public bool ignoreBlockedItems { get; set; }
		[Inject] public IBoard board { get; set; }

		public override void Execute()
		{
			for (int index = 0; index < board.count; index++) {
				CheckItemsAt(index);
			}
		}

		private void CheckItemsAt(int index)
		{
			var items = board.GetItemsAt(index);
			var colorId = ColorId.None;

			foreach (var item in items) {
				// Because && binds tighter than ||, PreventColorSolving excludes the whole index
				// regardless of the flag, while SwapBlocking excludes it only when
				// ignoreBlockedItems is set.
				if (ignoreBlockedItems && item.HasComponent(CId.SwapBlocking) || item.HasComponent(CId.PreventColorSolving)) {
					return;
				}

				if (item.HasComponent(CId.ColorSolvingTarget) && item.HasComponent(CId.ItemColor)) {
					colorId = item.GetComponent<ItemColor>(CId.ItemColor).id;
				}
			}

			if (colorId != ColorId.None) {
				map.EnsureValue(colorId, typeof(List<int>));
				map[colorId].Add(index);
			}
		}
	}
}
