/*
 * Replaces a random set of unblocked normal items with bullet items, with each replacement delayed
 * by its impact time, and queues one drone-delivery effect per target on the boost's own item. The
 * count comes from settings, or from the current event's options when that event is
 * UeberDoomlivery, and it is capped by the number of candidates. While a tutorial is active, the
 * positions listed for the current step take the place of the random picks. After all targets are
 * queued, the game enters the SuperDroneDelivery phase and the boost sound plays.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;
using UnityEngine;
using Alsanor.Utils;
using Math = System.Math;

namespace Alsanor.Futurama
{
	public class AcceptSuperDroneDeliveryBoost : AcceptBoost
	{
		/// <summary>
		/// Added to the y of each target cell's screen position before that position is handed to
		/// the effect.
		/// </summary>
		private const float TARGET_Y_OFFSET = 140;

		[Inject] public IItemHelper itemHelper { get; set; }
		[Inject] public RemoveAndScoreItemSignal removeAndScoreItem { get; set; }
		[Inject] public AnimateDissolveItemSignal dissolveItem { get; set; }
		[Inject] public IBoard board { get; set; }
		[Inject] public IItemFactory itemFactory { get; set; }
		[Inject] public ISettings settings { get; set; }
		[Inject] public IGamePhases phases { get; set; }
		[Inject] public IEvents events { get; set; }
		
		protected override BoostType boostType 
		{ 
			get { return BoostType.SuperDroneDelivery; }
		}

		protected override void ProcessBoost()
		{
			var items = itemHelper.GetItems(ItemTypeId.Normal);
			
			// Walking backwards means a removal never shifts an entry that has not been visited
			// yet.
			for (int i = items.Count - 1; i >= 0; i--)
			{
				var item = items[i];
				if (itemHelper.IsBlocked(item.GetComponent<BoardPosition>(CId.BoardPosition).index))
					items.Remove(item);
			}
			// After shuffling, the first amount entries form a random selection of unblocked
			// items.
			items.Shuffle();
			
			// For example, a setting of 5 with only 3 unblocked candidates gives 3.
			int amount = Math.Min(settings.superDroneDeliveryBoostAmount, items.Count);

			var currentEvent = events.currentEventType;
			// The event amount replaces the settings amount but is still capped by the number of
			// candidates.
			if(currentEvent == EventTypeId.UeberDoomlivery)
				amount = Math.Min(items.Count, events.currentEvent.options.As<EventOptionsUeberDoomlivery>().amount);

			for (int i = 0; i < amount; i++)
			{
				// Each target gets its own delay, so the impacts are staggered in order.
				float delay = SuperDroneDeliveryEffectTiming.GetDelayForImpact(i);
             
				Entity item;
				int index;
				// Tutorial positions apply only to the first Count targets; any later target falls
				// back to the shuffled items[i].
				if (tutorial.isActive && tutorial.GetCurrentStep().deliverySpawningPositions.Count > i)
				{
					index = tutorial.GetCurrentStep().deliverySpawningPositions[i];
					item = board.GetItemAt(LayerId.Items, index);
				}
				else
				{
					item = items[i];
					index = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
				}
               
				// The removal runs first and asks for no replacement spawn, so SpawnItem can
				// reinitialise the entity found at that index as a bullet.
				RemoveNormalGem(item, delay);
				SpawnItem(index, delay);
               
            
				Vector2 targetPos = board.GetScreenPos(index);
				targetPos.y += TARGET_Y_OFFSET;
				PlayAnimation(targetPos, i);
			}
			phases.Enter(PhaseType.SuperDroneDelivery);
			audioService.Play(AudioId.BoostSuperDroneDelivery);
		}

		private void RemoveNormalGem(Entity gem, float delay)
		{
			// The base delay holds the LastHurrah event and the item's other events until the
			// impact time.
			var baseDelay = gem.EnsureComponent<Delay>(CId.ItemEventsBaseDelay);
			baseDelay.delay = delay;
			
			var itemEvents = gem.EnsureComponent<ItemEvents>(CId.ItemEvents);
			itemEvents.events.Add(new ItemEvents.Event { id = ItemEventId.LastHurrah });
			
			// removeView false leaves the view in place for the dissolve that follows, and
			// spawnItem false leaves the replacement to SpawnItem.
			removeAndScoreItem.Dispatch(gem, new RemoveAndScoreItem.Options { removeView = false, spawnItem = false });
			dissolveItem.Dispatch(gem);
		}

		private void SpawnItem(int index, float delay)
		{
			var entity = board.GetItemAt(LayerId.Items, index);
			// Every component is stripped before InitBullet, so nothing from the previous item
			// carries over.
			entity.RemoveAllComponents();
			itemFactory.InitBullet(entity, index);
			// The immediate view is blocked, and DelayedAddItemView shows the bullet after the
			// same delay as the impact.
			entity.PreventComponent(CId.AddItemView);
			
			var delayedAddView = entity.AddComponent<DelayedAddItemView>(CId.DelayedAddItemView);
			delayedAddView.delay = delay;
		}

		private void PlayAnimation(Vector3 targetPosition, int index)
		{
			// The event goes on the boost item, not on the target cell; the options carry the aim
			// point and the order index.
			var itemEvents = boost.item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			ItemEvents.Event animationEvent = new ItemEvents.Event { id = ItemEventId.SpawnSuperDroneDeliveryEffect };
			animationEvent.options.Add("targetPosition", targetPosition);
			animationEvent.options.Add("index", index);
			itemEvents.events.Add(animationEvent);
		}
	}
}
