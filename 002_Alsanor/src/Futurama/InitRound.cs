/*
 * Resets per-round state before play: mode, player, hint flag, and the move limit and bomb
 * explosions, both of which the active event can change. It also sets viral spreading and climber
 * spawning, the minimum combo length for each special item, and the color order.
 */
using System.Collections.Generic;
using System.Linq;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using System;
using Entitas;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class InitRound : Command
	{
		[Inject]
		public IRound round { get; set; }

		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public IViralSpread viral { get; set; }

		[Inject]
		public IClimber climber { get; set; }

		[Inject]
		public IColors colors { get; set; }

		[Inject]
		public IEvents events { get; set; }

		public override void Execute()
		{
			round.colorSpawnPercentages = new Dictionary<ColorId, int>();
			round.comboMinLength = settings.comboMinLength;

			round.gameMode = GameMode.Init;
			round.showHint = true;

			round.currentPlayerType = PlayerTypeId.User;
			round.shouldSwitchPlayer = false;

			round.maxMoves = level.maxMoves;
			if (events.currentEventType == EventTypeId.ExtraMoves)
			{
				// The extra-moves event adds its amount on top of the level's limit.
				round.maxMoves += events.currentEvent.options.As<EventOptionsExtraMoves>().amount;
			}
			// The boom-boom-bombs event overrides the settings value for bomb explosions.
			round.bombExplosions = events.currentEventType == EventTypeId.BoomBoomBombs ? events.currentEvent.options.As<EventOptionsBoomBoomBombs>().amountExplosions : settings.bombExplosions;

			viral.isSpreading = true;
			climber.shouldSpawn = false;

			// A special the level prevents gets int.MaxValue as its length, so no combo reaches
			// it.
			var bulletMinLength = !level.preventItems.Contains(ItemTypeId.Bullet)  ? settings.comboBulletLength : int.MaxValue;
			round.SetSpecialLength(ItemTypeId.Bullet, bulletMinLength);

			var bombMinLength = !level.preventItems.Contains(ItemTypeId.Bomb) ? settings.comboBombLength : int.MaxValue;
			round.SetSpecialLength(ItemTypeId.Bomb, bombMinLength);

			var rainbowMinLength = !level.preventItems.Contains(ItemTypeId.Rainbow) ? settings.comboRainbowLength : int.MaxValue;
			round.SetSpecialLength(ItemTypeId.Rainbow, rainbowMinLength);

			round.colorOrder = GetColorList();
		}

		private List<ColorId> GetColorList()
		{
			// The level's fixed colors come first in their given order, and the remaining colors
			// follow in random order, once each. For example, fixed [Red] with five colors gives
			// Red, then the other four shuffled.
			var allColors = new List<ColorId>(colors.allColors);
			var colorList = new List<ColorId>();
			for (int i = 0; i < level.colorSpawningOrder.Count; i++)
			{
				var randomFixColor = level.colorSpawningOrder[i];
				allColors.Remove(randomFixColor);
				colorList.Add(randomFixColor);
			}
			// count is read once because allColors shrinks on each pass.
			for (int i = 0, count = allColors.Count; i < count; i++)
			{
				var randomColor = allColors.Random();
				colorList.Add(randomColor);
				allColors.Remove(randomColor);
			}
			return colorList;
		}
	}
}
