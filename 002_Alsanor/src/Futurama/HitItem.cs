/*
 * Applies one hit to an entity through three separate checks: one-shot activation or 1 point of
 * damage, a Triggered event for TriggerWhenHit entities, and a charge for vending machines
 * carrying ToCharge.
 */
using Entitas;
using strange.extensions.command.impl;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class HitItem : Command
	{
		[Inject]
		public Entity item { get; set; }
		[Inject]
		public bool destroy { get; set; }
		[Inject]
		public ISettings settings { get; set; }
		
		public override void Execute()
		{
			// Consuming ToActivateOnceOnHit lets this branch fire only once, and a hit that takes
			// it deals no damage.
			if (item.HasComponent(CId.ActivateOnceOnHit)
				&& item.HasComponent(CId.ToActivateOnceOnHit)
				&& !item.HasComponent(CId.Activated)
				&& !item.HasComponent(CId.Triggered)) {
				
				item.RemoveComponent(CId.ToActivateOnceOnHit);
				item.AddComponent<Activated>(CId.Activated);

			} else if (item.HasComponent(CId.Hitpoints) && !item.HasComponent(CId.Unhittable)) {
				Damage damage = item.EnsureComponent<Damage>(CId.Damage);
				// OR-ing keeps destroy set if an existing Damage component already asked for it,
				// while hitpoints is fixed at 1 rather than added up.
				damage.destroy |= destroy;
				damage.hitpoints = 1;
			}

			if (item.HasComponent(CId.TriggerWhenHit)) {
				ItemEvents container = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
				ItemEvents.Event trigger = new ItemEvents.Event { id = ItemEventId.Triggered };
				trigger.AddBaseDelay(item);
				container.events.Add(trigger);
				item.EnsureComponent(CId.Triggered);
			}

			if (item.HasComponent(CId.VendingMachine) && item.HasComponent(CId.ToCharge)) {
				item.RemoveComponent(CId.ToCharge);
				VendingMachineComponent machine = item.GetComponent<VendingMachineComponent>(CId.VendingMachine);
				// A destroying hit sets charges to 3; otherwise 2 becomes 3. Activation needs
				// charges to equal settings.vendingMachineCharges exactly.
				machine.charges = !destroy ? machine.charges + 1 : 3;
				ItemEvents container = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
				ItemEvents.Event hitPower = new ItemEvents.Event { id = ItemEventId.Hit };
				hitPower.AddBaseDelay(item);
				container.events.Add(hitPower);
				if (machine.charges == settings.vendingMachineCharges) {
					item.AddComponent(CId.Activated);
				}
			}
		}
	}
}
