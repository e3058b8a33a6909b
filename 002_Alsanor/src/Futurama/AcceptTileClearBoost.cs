/*
 * Applies the tile-clear boost to the single selected cell. Every entity there gets an event base
 * delay equal to the effect's flight time and is then hit according to its kind. Wheels get one
 * hit per color they still need. Unlockables get an extra damage point flagged to destroy, and
 * colored unlockables also unlock chests. Anything else is hit directly after being flagged with
 * PreventItemSpawning. The flight effect is then queued on the boost item, and a bounce ripples
 * outward from the cell.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class AcceptTileClearBoost : AcceptBoost
	{
		[Inject] public HitItemSignal hitItem { get; set; }
		[Inject] public IBoard board { get; set; }
		[Inject] public IColors colors { get; set; }
		[Inject] public HitWheelSignal hitWheel { get; set; }
		[Inject] public UnlockChestSignal unlockChests { get; set; }
		
		protected override BoostType boostType 
		{ 
			get { return BoostType.TileClear; }
		}

		protected override void ProcessBoost()
		{
			var index = boost.GetSelectionAt (0);
			bool isDirectHit = true;
			
			foreach (var item in board.GetItemsAt(index))
			{
				// Each entity's reactions wait until the flying effect has reached the cell.
				item.EnsureComponent<Delay> (CId.ItemEventsBaseDelay).delay = TileClearEffectTiming.FLIGHT_DURATION;
				if (item.HasComponent(CId.Wheel))
				{
					var wheel = item.GetComponent<Wheel> (CId.Wheel);

					// A wheel that needs two colors gets two dispatches, each with this cell as
					// its only neighbor index and an empty combo list.
					foreach(var color in colors.allColors)
						if(wheel.IsNeededColor(color))
							hitWheel.Dispatch(new HitWheelData { neighborIndices = new List<int>{ index }, comboIndices = new List<int>(), hitColor = color });
				}
				else if (item.HasComponent(CId.Unlockable))
				{
					var damage = item.EnsureComponent<Damage> (CId.Damage);
					// The increment adds one point to any damage that is already pending on the
					// item.
					damage.hitpoints++;
					damage.destroy = true;
					if (item.HasComponent(CId.ItemColor))
					{
						unlockChests.Dispatch(item.GetComponent<ItemColor> (CId.ItemColor).id, 0, TileClearEffectTiming.FLIGHT_DURATION);
					}
				}
				else
				{
					// The flag is set before the hit is dispatched, so it is already present when
					// the hit is handled.
					item.EnsureComponent (CId.PreventItemSpawning);
					hitItem.Dispatch (item, isDirectHit);
				}
			}

			var screenPosition = (Vector3)board.GetScreenPos(index);
			PlayAnimation(screenPosition);
			AnimateShockwave(index, TileClearEffectTiming.FLIGHT_DURATION);
			audioService.Play(AudioId.BoostTileClear);
		}

		private void PlayAnimation(Vector3 targetPosition)
		{
			var itemEvents = boost.item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			ItemEvents.Event animationEvent = new ItemEvents.Event { id = ItemEventId.SpawnTileClearEffect };
			animationEvent.options.Add("targetPosition", targetPosition);
			itemEvents.events.Add(animationEvent);
		}

		private void AnimateShockwave(int startIndex, float delay)
		{
			// Each inner list is one ring of cells at the same distance from startIndex.
			var indicesRadiusList = board.GetNeighborIndicesInRadius(startIndex, 10000);
			
			// radius goes from 0 to maximum length of board (9x5) so 10000 should cover every possible tile
			foreach(var indicesRadius in indicesRadiusList)
			{
				foreach(var index in indicesRadius)
				{
					var item = board.GetItemAt(LayerId.Items, index);
					var itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
					ItemEvents.Event animationEvent = new ItemEvents.Event { id = ItemEventId.Bounce };
					animationEvent.delay = delay;
					itemEvents.events.Add(animationEvent);
				}
				// Ring 0 bounces at FLIGHT_DURATION, ring 1 at 0.05 later and ring 2 at 0.1 later,
				// so the bounce spreads outward.
				delay += 0.05f;
			}
		}
	}
}
