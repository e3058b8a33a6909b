/*
 * Undoes a swap already applied to the board by sending both items back to their own cells at the
 * snap-back duration. Each item also gets a swapping item event, and the game then enters the
 * RenderSnappingBack phase.
 */
using UnityEngine;

using Entitas;
using strange.extensions.injector.api;
using strange.extensions.command.impl;

using UnityExtensions;

namespace Alsanor.Futurama {
	public class RevertSwapping : Command {
		
		public RevertSwapping () {}

		[Inject]
		public ICurrentMove move { get; set; }
		[Inject]
		public IGamePhases phases { get; set; }
		[Inject]
		public ISettings settings { get; set; }
		[Inject]
		public IBoard board { get; set; }
		[Inject]
		public MoveItemToSignal moveItemTo { get; set; }

		public override void Execute () {
			// The swap has already moved the items, so the original target now sits at the move's
			// origin and the original origin sits at its target. Both are read before any move is
			// dispatched.
			var targetItem = board.GetItemAt(LayerId.Items, move.origin);
			var originItem = board.GetItemAt(LayerId.Items, move.target);

			MoveTo(originItem, move.origin, settings.view.snapBackDuration);
			MoveTo(targetItem, move.target, settings.view.snapBackDuration);

			AddItemEventSwapping(targetItem, false);
			AddItemEventSwapping(originItem, true);

			phases.Enter(PhaseType.RenderSnappingBack);
		}

		/// <summary>
		/// The moved item gets SwapActive aimed at the Fields layer; the other item gets
		/// SwapPassive aimed at Items.
		/// </summary>
		private void AddItemEventSwapping(Entity item, bool active) {
			ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			
			ItemEvents.Event itemEventSwapping = new ItemEvents.Event { id = active ? ItemEventId.SwapActive : ItemEventId.SwapPassive };
			itemEventSwapping.options["target_layer"] = active ? LayerId.Fields : LayerId.Items;
			itemEvents.events.Add(itemEventSwapping);
		}


		private void MoveTo(Entity item, int targetIndex, float duration) {
			MoveItemData moveItemData = new MoveItemData();
			moveItemData.duration = duration;
			moveItemData.item = item;
			moveItemData.targetIndex = targetIndex;
			moveItemTo.Dispatch(moveItemData);
		}
	}
}
