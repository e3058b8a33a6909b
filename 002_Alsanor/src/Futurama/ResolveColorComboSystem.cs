/*
 * Tracks progress through the boss battle's colour combo as coloured items are destroyed. For the
 * current player, a destroyed item whose colour is still open in that player's combo is crossed
 * off and scores a Damage event, and the UI is updated either way. When the player's list empties,
 * the combo is marked active and refilled from the battle's full combo.
 */
using System.Linq;
using System.Collections.Generic;
using strange.extensions.injector.api;

namespace Alsanor.Futurama
{
	public class ResolveColorComboSystem : FuturamaSystem
	{
		[Inject]
		public IRound round { get; set; }

		[Inject]
		public IBossBattle bossBattle { get; set; }

		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public UpdateBossBattleUISignal updateBossBattleUI { get; set; }

		[Inject]
		public CreateObjectiveScoredSignal createObjectiveScored { get; set; }
		

		protected override int[] GetTypeIds()
		{
			return new[]
			{
				CId.ItemColor, CId.ColorCombo, CId.Destroyed
			};
		}

		protected override void Process(Entitas.Entity item)
		{
			if(level.hasBoss && bossBattle.colorCombo.Count > 0)
			{
				var player = bossBattle.players[round.currentPlayerType];
				// Once the combo is active, later items no longer advance it or score.
				if(!player.colorComboActivate)
				{
					ColorId colorId = item.GetComponent<ItemColor>(CId.ItemColor).id;

					var objectiveScored = ObjectiveScored.empty;
					if(player.colorCombo.Contains(colorId))
					{
						player.colorCombo.Remove(colorId);
						var returnValue = new ReturnValue<ObjectiveScored>();
						createObjectiveScored.Dispatch(ObjectiveScored.Type.Damage, item, returnValue);
						objectiveScored = returnValue.value;
					}
					// When the colour does not match, the UI receives ObjectiveScored.empty.
					updateBossBattleUI.Dispatch(objectiveScored);

					if(player.colorCombo.Count == 0)
					{
						player.colorComboActivate = true;
						// A new list is copied, so crossing off colours never changes the battle's
						// own combo list.
						player.colorCombo = new List<ColorId>(bossBattle.colorCombo);
					}
				}
			}
			item.RemoveComponent(CId.ColorCombo);
		}
	}
}
