/*
 * Component tracking which colors a wheel still needs. Init picks a color set by clamped size,
 * ActivateColor removes colors, and IsComplete reports when none remain.
 */
using System;
using System.Collections.Generic;
using Entitas;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	internal class Wheel : FuturamaComponent
	{
		public static Dictionary<int, List<ColorId>> colorSets = new Dictionary<int, List<ColorId>>() {
			{4, new List<ColorId>(){ColorId.Color0, ColorId.Color1, ColorId.Color2, ColorId.Color5}},	
			{5, new List<ColorId>(){ColorId.Color0, ColorId.Color1, ColorId.Color2, ColorId.Color3, ColorId.Color5}},	
			{6, new List<ColorId>(){ColorId.Color0, ColorId.Color1, ColorId.Color2, ColorId.Color3, ColorId.Color4, ColorId.Color5}},	
			};

		public int colorCount { get; private set; }
		List<ColorId> _remainingColors;

		public int remainingColorsCount {
			get { return _remainingColors.Count; }
		}

		public void Init(int colorCount) {
			// Counts are clamped to 4..6 to match the colorSets keys, so 3 uses the 4-color set
			// and 9 uses the 6-color set.
			colorCount = Math.Max (4, colorCount);
			colorCount = Math.Min (6, colorCount);
			this.colorCount = colorCount;
			// Copied so that removals leave the shared static set unchanged.
			_remainingColors = new List<ColorId> (colorSets [colorCount]);
		}
			
		public ColorId ActivateColor(ColorId colorId) {
			if (colorId == ColorId.Random) {
				colorId = _remainingColors [SeededRandom.NextInt (_remainingColors.Count)];
			}
			// Removing a color that is not in the list changes nothing.
			_remainingColors.Remove (colorId);
			return colorId;
		}

		public bool IsNeededColor(ColorId color) {
			return _remainingColors.Contains (color)
				|| color == ColorId.Random;
		}

		public bool IsComplete {
			get { return _remainingColors.Count == 0; }
		}

	}
}
