/*
 * Swaps the contents of paired warp fields when the warpField flag is set. Fields are sorted by
 * colour so that the two fields of each colour sit next to each other. Each pair swaps its items
 * and covers through HandleLayer and SwapItems. Every swapped entity teleports with a
 * zero-duration move and gets WarpOut and WarpIn events, and both fields get a WarpActivated
 * event. didWarp tells the caller whether any pair was handled.
 */
using System;
using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;
using UnityEngine;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class HandleWarpFields : Command
	{
		[Inject]
		public ReturnValue<bool> didWarp { get; set; }
		[Inject]
		public IBoard board { get; set; }
		[Inject]
		public IWarpField warpField { get; set; }
		[Inject]
		public MoveItemToSignal moveItemTo { get; set; }
		[Inject]
		public ISettings settings { get; set; }
		[Inject]
		public IAudioService audioService { get; set; }

		public override void Execute()
		{
			// Reset first, so an early return reports that no warp happened.
			didWarp.value = false;
			
			if (!warpField.shouldWarp) {
				return;
			} else {
				// Clearing the flag makes each request warp once; later calls do nothing until
				// shouldWarp is set again.
				warpField.shouldWarp = false;
			}

			List<Entity> fields = new List<Entity>(board.FindItemsWithComponent(LayerId.Fields, CId.Warp));
			// Ordering by colour number makes pairs adjacent: colours 2, 1, 2, 1 become 1, 1, 2, 2
			// and are handled as pairs (0,1) and (2,3).
			fields.Sort(delegate(Entity a, Entity b) {
				return (int)a.GetComponent<ItemColor>(CId.ItemColor).id - (int)b.GetComponent<ItemColor>(CId.ItemColor).id;
			});

			for (int i = 0; i < fields.Count; i += 2) {
				Entity field1 = fields[i];
				Entity field2 = fields[i + 1];
				ColorId color1 = field1.GetComponent<ItemColor>(CId.ItemColor).id;
				ColorId color2 = field2.GetComponent<ItemColor>(CId.ItemColor).id;
				if (color2 != color1) {
					var message = "There have to be two instances of each warp field color on the board";
					Log.Error("INVALID LEVEL: " + message);
					// A mismatch stops all remaining pairs, while pairs already handled stay
					// swapped.
					break;
				}

				int index1 = field1.GetComponent<BoardPosition>(CId.BoardPosition).index;
				int index2 = field2.GetComponent<BoardPosition>(CId.BoardPosition).index;

				// if there is a item swap, delay the events until after the swap animation.
				// to all calls to HandleLayer, a start delay (max of the layers) is returned
				float delay = HandleLayer(LayerId.Items, index1, index2);
				// Both layers swap between the same two indices, and the larger of their delays is
				// kept.
				delay = Math.Max(HandleLayer(LayerId.Covers, index1, index2), delay);
				// negative delay is added in the animation code, so - will start the swap in parallel to the layer fly that has delay.
				delay = Math.Min(delay - 0.5f, 0);

				audioService.Play(AudioId.TriggerWarpField, CharacterId.Default);

				AddWarpFieldAnimation(field1, delay);
				AddWarpFieldAnimation(field2, delay);
				didWarp.value = true;
			}
		}

		private void AddWarpFieldAnimation(Entity field, float delay)
		{
			ItemEvents events = field.EnsureComponent<ItemEvents>(CId.ItemEvents);
			ItemEvents.Event warpField = new ItemEvents.Event { 
				id = ItemEventId.WarpActivated,
				delay = delay
			};
			events.events.Add(warpField);
		}

		/// <summary>
		/// Starts from 0.5 s and raises it to the climber or Nibblonian move duration when either
		/// items-layer entity is Climbing or a Nibblonian. Both entities, empty placeholders
		/// included, are then swapped with that delay, which is also returned.
		/// </summary>
		private float HandleLayer(LayerId layer, int index1, int index2)
		{
			Entity item1 = board.GetItemAt(layer, index1);
			Entity item2 = board.GetItemAt(layer, index2);
			
			float delay = 0.5f; // animation duration for the field to disappear and back to show again

			if (layer == LayerId.Items) {
				if (item1.HasComponent(CId.Climbing) || item2.HasComponent(CId.Climbing)) {
					delay = Mathf.Max(settings.view.climberMoveAnimationDuration, delay);
				}
			}
			if (layer == LayerId.Items) {
				// Reads ItemType from both entities, so items-layer entities at warp fields are
				// expected to carry one.
				if (item1.GetComponent<ItemType>(CId.ItemType).id == ItemTypeId.Nibblonian ||
				    item2.GetComponent<ItemType>(CId.ItemType).id == ItemTypeId.Nibblonian) {
					delay = Mathf.Max(delay, settings.view.nibblonianMoveAnimationDuration);
				}
			}
			SwapItems(item1, index1, index2, delay);
			SwapItems(item2, index2, index1, delay);
			return delay;
		}

		/// <summary>
		/// An entity already Moving has its pending move time subtracted. With delay 0.5 and a move
		/// of duration 0.2 after 0.1, the teleport is dispatched with delay 0.5 - 0.3 + 0.5 = 0.7.
		/// For an entity that is not moving, the teleport and WarpIn both fall at delay + 0.5,
		/// after WarpOut at delay.
		/// </summary>
		private void SwapItems(Entity item, int originIndex, int targetIndex, float delay)
		{
			float actualDelay = delay;
			
			if (item.HasComponent(CId.Moving)) {
				Moving moving = item.GetComponent<Moving>(CId.Moving);
				actualDelay -= moving.duration + moving.delay;
			}

			moveItemTo.Dispatch(new MoveItemData{
				item = item,
				originIndex = originIndex,
				targetIndex = targetIndex,
				duration = 0f,
				shouldBounce = false,
				updateBoardPosition = true,
				delay = actualDelay + 0.5f
			});
			
			ItemEvents events = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			ItemEvents.Event out_ = new ItemEvents.Event {
				id = ItemEventId.WarpOut,
				keepDefaultAnimationsRunning = true,
				delay = delay
			};
			events.events.Add(out_);
			ItemEvents.Event in_ = new ItemEvents.Event {
				id = ItemEventId.WarpIn,
				delay = delay + 0.5f,
				keepDefaultAnimationsRunning = true
			};
			events.events.Add(in_);
		}
	}
}
