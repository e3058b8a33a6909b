/*
 * A base command that picks one solvable color and calls the subclass's HandleColor on each index
 * of that color. It fills a fresh map through findSolvableColors with ignoreBlockedItems false. If
 * the requested colorId.value is missing, it picks a random key and writes it back, so the caller
 * sees the chosen color in colorIndices and colorId. If the map is empty, it returns with
 * colorIndices cleared and colorId unchanged.
 */
using Entitas;
using System.Collections.Generic;
using strange.extensions.command.impl;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public abstract class HandleColors : Command
	{
		[Inject] public ReturnValue<ColorId> colorId { get; set; }
		[Inject] public List<int> colorIndices { get; set; }
		[Inject] public IBoard board { get; set; }
		[Inject] public FindSolvableColorsSignal findSolvableColors { get; set; }

		protected abstract void HandleColor(int index);

		public override void Execute()
		{
			colorIndices.Clear();

			var map = new Dictionary<ColorId, IList<int>>();
			findSolvableColors.Dispatch(map, false);

			if (map.Count == 0) {
				return;
			}

			if (!map.ContainsKey(colorId.value)) {
				colorId.value = map.RandomKey();
			}

			var indices = map[colorId.value];
			colorIndices.AddRange(indices);

			foreach (var index in colorIndices) {
				HandleColor(index);
			}
		}
	}
}
