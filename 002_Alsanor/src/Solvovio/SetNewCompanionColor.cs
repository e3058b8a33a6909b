/*
 * Picks the companion's next color and stores it in companion.currentColor. It starts from a
 * random round color and overrides it by level rules. The first choice is a color from the color
 * winning conditions, then a wheel color still on the board, then any board color not marked
 * PreventCompanionColor.
 */
using System.Collections.Generic;
using strange.extensions.command.impl;
using strange.extensions.injector.api;
using Alsanor.Utils;

namespace Alsanor.Solvovio
{
	public class SetNewCompanionColor : Command
	{
		[Inject]
		public ICompanion companion { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public IColors colors { get; set; }

		[Inject]
		public IRound round { get; set; }
		
		[Inject]
		public IItemHelper itemHelper { get; set; }
		
		public override void Execute()
		{
			var colorId = round.GetRandomColor();

			// seek winning color first
			if (level.colorWinningConditions.Count > 0)
			{
				var ids = new List<ColorId>();

				for (int i = 0; i < level.colorWinningConditions.Count; i++)
				{
					var list = level.colorWinningConditions[i].colors;
					for (int j = 0; j < list.Count; j++)
					{
						ids.Add(list[j]);
					}
				}

				// Colors are concatenated without removing duplicates, so a color listed in
				// several conditions is more likely to be picked.
				colorId = ids.Random();
			}
			else if (level.typeWinningConditions.ContainsKey(ItemTypeId.Wheel))
			{
				var wheels = itemHelper.GetItems(ItemTypeId.Wheel);
				var colorCount = 0;

				foreach (var wheel in wheels)
				{
					// The largest colorCount among the wheels selects the color set; with no
					// wheels it stays 0 and colorSets[0] is used.
					colorCount = System.Math.Max(colorCount, wheel.GetComponent<Wheel>(CId.Wheel).colorCount);
				}

				var possibleColors = new List<ColorId>(Wheel.colorSets[colorCount]);
				var availableColors = new List<ColorId>();
				var itemEntities = board.FindItemsWithComponent(LayerId.Items, CId.ItemColor);

				foreach (var itemEntity in itemEntities)
				{
					var currentColor = itemEntity.GetComponent<ItemColor>(CId.ItemColor).id;

					if (!availableColors.Contains(currentColor) && possibleColors.Contains(currentColor))
					{
						availableColors.Add(currentColor);
					}
				}

				// If no board item has a color from that set, the random round color is kept.
				if (availableColors.Count > 0)
					colorId = availableColors.Random();
			}
			else
			{
				var colors = new List<ColorId>();
				var itemEntities = board.FindItemsWithComponent(LayerId.Items, CId.ItemColor);
				foreach (var itemEntity in itemEntities)
				{
					var currentColor = itemEntity.GetComponent<ItemColor>(CId.ItemColor).id;
					if (itemEntity.HasComponent(CId.PreventCompanionColor))
						continue;

					if (!colors.Contains(currentColor))
						colors.Add(currentColor);
				}

				if (colors.Count > 0)
				{
					colorId = colors.Random();
				}
			}

			companion.currentColor = colorId;
		}
	}
}
