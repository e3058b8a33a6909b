/*
 * Damages Covers-layer unlockable locks of the injected color and keeps the chest counters in
 * sync. It stores the highest remaining lock hitpoints for that color. Once none remain, it
 * removes the color's entry and marks that color's remaining keys for destruction.
 */
using System;
using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;
using System.Linq;

namespace Alsanor.Futurama
{
	class UnlockChest : Command
	{
		[Inject] public ColorId colorId { get; set; }
		[Inject] public int damagePoints { get; set; }
		[Inject] public float delay { get; set; }
		[Inject] public IBoard board { get; set; }
		[Inject] public IChests chests { get; set; }

		[Inject] public IAudioService audioService { get; set; }

		public override void Execute ()
		{
			// Maximum remaining hitpoints over matching locks. For example, locks with 3 and 1
			// hitpoints hit for 1 become 2 and 0, so 2 is stored.
			var hitpointsOnBoard = 0;
			var unlockables = board.FindItemsWithComponent(LayerId.Covers, CId.Unlockable);
			foreach (var unlockable in unlockables) {
				if (!unlockable.HasComponent(CId.ItemColor) || unlockable.GetComponent<ItemColor>(CId.ItemColor).id != colorId) {
					continue;
				}
				// Damage adds onto an existing Damage component, so several hits in one step
				// accumulate.
				var damage = unlockable.EnsureComponent<Damage>(CId.Damage);
				damage.hitpoints += damagePoints;

				// Locks without Hitpoints still take damage but don't count toward
				// hitpointsOnBoard.
				if (!unlockable.HasComponent(CId.Hitpoints)) {
					continue;
				}
				var remainingHitpoints = unlockable.GetComponent<Hitpoints>(CId.Hitpoints).amount;
				// A lock already marked for destruction counts as 0 whatever its hitpoints.
				var newRemainingHitpoints = damage.destroy ? 0 : remainingHitpoints - damage.hitpoints;
				hitpointsOnBoard = Math.Max(hitpointsOnBoard, newRemainingHitpoints);
				if (newRemainingHitpoints <= 0) {
					var index = unlockable.GetComponent<BoardPosition>(CId.BoardPosition).index;

					// When a lock is broken, an Unlocking key under it lowers lockedKeys for its
					// color, and the entry is removed once it reaches 0.
					var unlocking = board.GetItemAt(LayerId.Items, index);
					if (unlocking.HasComponent(CId.Unlocking) && unlocking.HasComponent(CId.ItemColor)) {
						var keyColor = unlocking.GetComponent<ItemColor>(CId.ItemColor).id;
						if (chests.lockedKeys.ContainsKey(keyColor)) {
							chests.lockedKeys[keyColor]--;
							if (chests.lockedKeys[keyColor] <= 0) {
								chests.lockedKeys.Remove(keyColor);
							}
						} else {
							Log.WarningFormat("CHESTS : UNLOCKED KEY, THAT WAS NOT IN THE LOCKED KEYS COUNTER! COLOR {0}", keyColor);
						}
					}
					audioService.Play(AudioId.ChestLastLockRemoved);
				} else {
					audioService.Play(AudioId.ChestLockRemoved);
				}
			}
			// This is also true when no lock of the color matched, so the keys are removed in that
			// case as well.
			if (hitpointsOnBoard <= 0) {
				this.RemoveRemainingKeys ();
				chests.chestHitpointsOnTheBoard.Remove(colorId);
			} else {
				chests.chestHitpointsOnTheBoard[colorId] = hitpointsOnBoard;
			}
		}

		/// <summary>
		/// Marks every Unlocking key of this color for destruction with 1 damage point, using the
		/// injected delay for its events.
		/// </summary>
		private void RemoveRemainingKeys()
		{
			foreach (int index in board.allIndices) {
				var unlocking = board.GetItemAt(LayerId.Items, index);
				if (!unlocking.HasComponent(CId.Unlocking) || !unlocking.HasComponent(CId.ItemColor) || unlocking.GetComponent<ItemColor>(CId.ItemColor).id != colorId) {
					continue;
				}
				var damage = unlocking.EnsureComponent<Damage>(CId.Damage);
				damage.destroy = true;
				damage.hitpoints = 1;

				var delay = unlocking.EnsureComponent<Delay>(CId.ItemEventsBaseDelay);
				delay.delay = this.delay;
			}
		}
	}
}
