/*
 * Resolves each combo in order. For each one it counts a cascade, chooses a center, hits every
 * combo cell, hits the neighbors in Combo mode without destroy, scores the combo, may queue a
 * super gem and marks the first item with ColorCombo. After all combos it plays one combo sound if
 * there were any and then signals item handling.
 */
using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class ProcessCombos : Command
	{
		[Inject]
		public IList<Combo> combos { get; set; }

		[Inject]
		public bool postSwap { get; set; }

		[Inject]
		public IRound round { get; set; }

		[Inject]
		public ScoreComboSignal scoreCombo { get; set; }

		[Inject]
		public HitAllLayersSignal hitAllLayers { get; set; }

		[Inject]
		public HitNeighborsSignal hitNeighbors { get; set; }

		[Inject]
		public IAudioService audioService { get; set; }

		[Inject]
		public ILastRoundStatistics lastRoundStatistics { get; set; }

		[Inject]
		public ICurrentMove move { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public IEntityCache itemCache { get; set; }

		[Inject]
		public EnterHandleItemsSignal enterHandleItems { get; set; }

		public override void Execute ()
		{
			foreach (Combo combo in combos) {
				ProcessCombo (combo);
			}

			PlayComboSound ();

			enterHandleItems.Dispatch ();
		}

		private void ProcessCombo (Combo combo)
		{
			// count combo
			round.cascades += 1;
			// The center is chosen first because AddSuperGem reads combo.center.
			SetComboCenter (combo);
			HitItemsInCombo (combo);
			hitNeighbors.Dispatch (combo.items, false, HitNeighbors.Mode.Combo);
			scoreCombo.Dispatch (combo);
			AddSuperGem (combo);
			AddColorCombo (combo);
		}

		private void AddSuperGem (Combo combo)
		{
			int comboLength = combo.items.Count;
			// A center outside 0..board.count-1, such as one never set, skips super gem creation.
			if (comboLength >= round.specialMinLength && combo.center >= 0 && combo.center < board.count) {
				Entity centerItem = board.GetItemAt (LayerId.Items, combo.center);
				if(!centerItem.HasComponent(CId.PreventSuperGemCreation)) {
					// The super gem is requested through a separate entity holding the combo
					// length and center index.
					centerItem.EnsureComponent (CId.PreventItemSpawning);
					Entity creatingSuperGem = itemCache.CreateEntity ();
					CreatingSuperGem csg = creatingSuperGem.AddComponent<CreatingSuperGem> (CId.CreatingSuperGem);
					csg.count = comboLength;
					csg.index = combo.center;
					// Thresholds are checked in order from rainbow to bomb to bullet, and only the
					// first one the length reaches plays a sound. A length below all three plays
					// none.
					if(comboLength >= round.GetSpecialLength(ItemTypeId.Rainbow)) {
						audioService.Play (AudioId.CreateRainbow);
					}
					else if(comboLength >= round.GetSpecialLength(ItemTypeId.Bomb)) {
						audioService.Play (AudioId.CreateBomb);
					}
					else if(comboLength >= round.GetSpecialLength(ItemTypeId.Bullet)) {
						audioService.Play (AudioId.CreateBullet);
					}

					// Every combo item, the center included, gets a Merge event aimed at the
					// center's screen position.
					foreach(int index in combo.items) {
						Entity item = board.GetItemAt (LayerId.Items, index);
						ItemEvents ie = item.EnsureComponent<ItemEvents> (CId.ItemEvents);
						ItemEvents.Event e = new ItemEvents.Event {
							id = ItemEventId.Merge
						};
						e.options ["targetPosition"] = board.GetScreenPos (combo.center);

						ie.events.Add (e);
					}
				}
			}
		}

		private void HitItemsInCombo (Combo combo)
		{
			foreach (int index in combo.items) {
				hitAllLayers.Dispatch(index, false);
			}
		}

		/// <summary>
		/// Prefers an unblocked cell that is the swap origin or target; if both are in the combo,
		/// the later one in the list wins. Otherwise it picks a random unblocked cell. If every
		/// cell is blocked and no center was set, the center is left unchanged.
		/// </summary>
		private void SetComboCenter (Combo combo)
		{
			List<int> nonOriginIndices = new List<int> ();
			foreach (int index in combo.items) {
				if (!IsBlocked (index)) {
					if (move.target == index || move.origin == index) {
						combo.center = index;
					} else {
						nonOriginIndices.Add (index);
					}
				}
			}
			if (combo.center < 0 && nonOriginIndices.Count > 0) {
				combo.center = nonOriginIndices.Random ();
			}
		}

		private bool IsBlocked(int index)
		{
			IList<Entity> items = board.GetItemsAt (index);
			bool blocked = false;
			foreach (Entity item in items) {
				if (item.HasComponent (CId.SwapBlocking)) {
					blocked = true;
					break;
				}
			}
			return blocked;
		}

		private void AddColorCombo (Combo combo)
		{
			// Assumes the combo has at least one item.
			Entity firstItem = board.GetItemAt (LayerId.Items, combo.items[0]);
			firstItem.EnsureComponent (CId.ColorCombo);
		}

		private void PlayComboSound ()
		{
			if (combos.Count > 0) {
				// The cascade count from the last round statistics is passed along with the sound.
				audioService.Play (AudioId.Combo, CharacterId.Default, lastRoundStatistics.amountCascades);
			}
		}
	}
}
