/*
 * Applies pending Damage to an item's hitpoints, records how many were lost for
 * RegisterHitpointsLostSystem, and queues a HitpointsChanged event for the view. An item brought
 * to zero is prepared for removal. It is charged, marked for scoring unless prevented, and
 * activated or unlocked as its components require. If it is dissolvable, it is removed and scored
 * through a signal, followed by either a dissolve animation or a plain Hide event.
 */
using System;
using strange.extensions.injector.api;

namespace Alsanor.Futurama
{
	public class ResolveDamageSystem : FuturamaSystem
	{
		[Inject]
		public ScoreItemHitsSignal scoreItemHits{ get; set; }

		[Inject]
		public RemoveAndScoreItemSignal removeAndScoreItem { get; set; }

		[Inject]
		public AnimateDissolveItemSignal dissolveItem { get; set; }

		protected override int[] GetTypeIds()
		{
			return new[]
			{
				CId.Hitpoints,
				CId.Damage,
			};
		}

		protected override void Process(Entitas.Entity item)
		{
			// Hits are scored before the hitpoints change.
			scoreItemHits.Dispatch(item);
			var hitpoints = item.GetComponent<Hitpoints>(CId.Hitpoints);
			int hitpointsStart = hitpoints.amount;
			var damageComponent = item.GetComponent<Damage>(CId.Damage);
			// The destroy flag forces zero. Otherwise hitpoints drop but never below zero, so 2
			// hitpoints and 5 damage give 0.
			hitpoints.amount = damageComponent.destroy ? 0 : Math.Max(0, hitpoints.amount - damageComponent.hitpoints);
			item.UpdateComponent(CId.Hitpoints);

			RegisterHitpointsLost rhpl = item.EnsureComponent<RegisterHitpointsLost>(CId.RegisterHitpointsLost);
			// This adds to any amount already pending, so losses from two hits before registration
			// are summed; in the example above, dropping from 2 to 0 adds 2.
			rhpl.amount += hitpointsStart - hitpoints.amount;
			
			if(hitpoints.amount <= 0)
			{
				Remove(item);
			}
			AddItemEvent(item, hitpoints, hitpointsStart);
			item.PreventComponent(CId.Damage);
		}

		private void Remove(Entitas.Entity item)
		{
			item.EnsureComponent(CId.Charge);

			if(item.HasComponent(CId.PreventScoring) == false)
			{
				item.EnsureComponent<ToBeScored>(CId.ToBeScored);
			}

			if(item.HasComponent(CId.ActivateOnDeath))
			{
				item.AddComponent(CId.Activated);
			}

			if(item.HasComponent(CId.Locking))
			{
				item.EnsureComponent(CId.ToBeUnlocked);
			}

			if(item.HasComponent(CId.Dissolvable))
			{
				bool preventDissolveEffectOnce = item.HasComponent(CId.PreventDissolveEffectOnce);
				// The view is kept (removeView false) for the animation that follows, and spawning
				// a replacement item depends on PreventItemSpawning.
				removeAndScoreItem.Dispatch(item, new RemoveAndScoreItem.Options
					{
						removeView = false, spawnItem = !item.HasComponent(CId.PreventItemSpawning)
					});
				if(preventDissolveEffectOnce == false)
				{
					dissolveItem.Dispatch(item);
				}
				else
				{
					var itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
					var itemEvent = new ItemEvents.Event() { id = ItemEventId.Hide };
					itemEvent.AddBaseDelay(item);
					itemEvents.events.Add(itemEvent);
				}
				item.PreventComponent(CId.PreventDissolveEffectOnce);
			}
		}

		private void AddItemEvent(Entitas.Entity item, Hitpoints hitpoints, int hitpointsStart)
		{
			var itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			var itemEvent = new ItemEvents.Event { id = ItemEventId.HitpointsChanged };
			itemEvent.options["hitpointsStart"] = hitpointsStart;
			itemEvent.options["hitpoints"] = hitpoints.amount;
			itemEvent.AddBaseDelay(item);
			itemEvents.events.Add(itemEvent);
		}
	}
}
