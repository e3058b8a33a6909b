/*
 * Plays the end-of-level board exit. Optionally, swappable items marked
 * FlyOffScreenOnLevelFinished get a FlyOffScreen event pointing away from cell 45; if any do,
 * hiding starts 1 s later. Every ring list returned around cell 45 then gets AnimatedHide events
 * on fields, items and covers. The lists are walked from last to first with 0.1 s between lists,
 * and cell 45 itself is hidden last.
 */
using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class HideBoard : Command
	{
		const float FLY_OFF_DISTANCE = 2000f;

		const int BOARD_CENTER_INDEX = 45;

		[Inject]
		public bool animateFlyOff { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public IGame game { get; set; }

		[Inject]
		public IItemHelper itemHelper { get; set; }
		
		public override void Execute()
		{
			float delay = 0;
			int flyingOffItems = 0;

			if (animateFlyOff) {
				flyingOffItems = AddFlyOffEffectToRemainingItems();
			}

			if (flyingOffItems > 0) { // adding delay so that items flying are visible
				delay += 1f;
			}

			var layers = board.GetNeighborIndicesInRadius(BOARD_CENTER_INDEX, 100);
			for (int i = layers.Count - 1; i >= 0; i--) {
				IList<int> layer = layers[i];
				foreach (var index in layer) {
					AddAnimatedHideEvent(LayerId.Fields, index, delay);
					AddAnimatedHideEvent(LayerId.Items, index, delay);
					AddAnimatedHideEvent(LayerId.Covers, index, delay);
				}
				// With fly-offs and three ring lists, the lists hide at 1.0, 1.1 and 1.2 s and
				// cell 45 at 1.3 s.
				delay += 0.1f; // delay between layers
			}

			AddAnimatedHideEvent(LayerId.Fields, BOARD_CENTER_INDEX, delay);
			AddAnimatedHideEvent(LayerId.Items, BOARD_CENTER_INDEX, delay);
			AddAnimatedHideEvent(LayerId.Covers, BOARD_CENTER_INDEX, delay);
		}

		int AddFlyOffEffectToRemainingItems()
		{
			Vector2 center = board.GetScreenPos(BOARD_CENTER_INDEX);
			var items = board.FindItemsWithComponent(LayerId.Items, CId.FlyOffScreenOnLevelFinished);
			int count = 0;
			foreach (var item in items) {
				int i = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
				if (itemHelper.IsSwappable(i)) { // only gems are supposed to fly off sreen
					Vector2 position = board.GetScreenPos(i);
					Vector3 direction = new Vector3(position.x - center.x, position.y - center.y);
					direction.Normalize();
					// Normalising a zero vector leaves it zero, so an item exactly on the centre
					// flies straight up instead.
					if (direction == Vector3.zero) {
						direction = Vector3.up;
					}
					// The target is the unit direction scaled by 2000, not an offset added to the
					// item's own position.
					Vector3 target = direction * FLY_OFF_DISTANCE;
					
					ItemEvents container = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
					ItemEvents.Event flyOff = new ItemEvents.Event { 
						id = ItemEventId.FlyOffScreen
					};
					flyOff.options["targetPosition"] = target;
					container.events.Add(flyOff);
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// The event is added without checks, so every visited cell is expected to hold an entity
		/// on each layer.
		/// </summary>
		void AddAnimatedHideEvent(LayerId layer, int index, float delay)
		{
			Entity item = board.GetItemAt(layer, index);
			ItemEvents container = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			ItemEvents.Event hide = new ItemEvents.Event { 
				id = ItemEventId.AnimatedHide,
				delay = delay
			};
			container.events.Add(hide);
		}
	}
}
