//	This file covers all pregame boosts in the pregame context, once they are executed.
//	See the PregameCommander.cs for all commands.
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Handles one pregame boost per run: pops the next activated boost, records it as executed,
	/// and enters the pregame boost render phase.
	/// </summary>
	public class HandlePregameBoosts : strange.extensions.command.impl.Command
	{
		const float RENDER_BOOST_BANNER_DURATION = 4.2f;

		[Inject] public IBoard board { get; set; }
		[Inject] public IItemHelper itemHelper { get; set; }
		[Inject] public IPregameBoost pregameBoost { get; set; }

		[Inject] public InitItemSignal initItem { get; set; }
		[Inject] public MoveItemToSignal moveItemTo { get; set; }
		[Inject] public RemoveAndScoreItemSignal removeAndScoreItem { get; set; }
		[Inject] public AnimateDissolveItemSignal dissolveItem { get; set; }
		[Inject] public IGamePhases phases { get; set; }
		[Inject] public HandleRefillingSignal handleRefill { get; set; }
		[Inject] public IRound round { get; set; }
		[Inject] public ILevel level { get; set; }
		[Inject] public ISettings settings { get; set; }
		[Inject] public DelayedExecutionSignal delayedExecution { get; set; }
		[Inject] public ICompanion companion { get; set; }
		[Inject] public ShowPreGameBoostBannerSignal showPreGameBoostBanner { get; set; }
		[Inject] public PreparePregameBoostsSignal preparePregameBoosts { get; set; }
		[Inject] public GameStartedSignal gameStarted { get; set; }
		[Inject] public IAudioService audioService { get; set; }
		[Inject] public EnterHandleItemsSignal enterHandleItems { get; set; }
		[Inject] public ShowGameMessageSignal showGameMessage { get; set; }
		[Inject] public IEvents events { get; set; }


		public override void Execute ()
		{		
			// Pop takes one boost per run, so this command must run once for each activated boost;
			// an empty stack is not guarded here.
			BoostType activeBoost = pregameBoost.activatedBoosts.Pop ();
			pregameBoost.executedBoosts.Add (activeBoost);
			switch (activeBoost) {
			case BoostType.ColorSort:
				audioService.Play (AudioId.PreGameBoostEffectCompulseez);
				AnimateColorSort ();
				break;
			case BoostType.SuperDroneBulletBombRainbow:
				// Retain keeps the command alive until executeBoostAction runs later in the render
				// phase; each of these actions ends with Release, and skipping it would leave the
				// command retained.
				Retain ();
				audioService.Play (AudioId.PreGameBoostEffectCrappy);
				pregameBoost.executeBoostAction = () => {
					//	spawn items happens as animation in render phase
					SpawnItems (GetItemsToSpawn (), true);
					enterHandleItems.Dispatch ();
					Release ();
				};
				break;
			case BoostType.PrechargeCompanion:
				Retain ();
				audioService.Play (AudioId.PreGameBoostEffectSlurm);
				pregameBoost.executeBoostAction = () => {
					//	show message and fill up companion bar	
					FullChargeCompanion ();
					handleRefill.Dispatch ();
					Release ();
				};
				break;
			case BoostType.RainbowDaysEvent:
				Retain ();
				audioService.Play (AudioId.PreGameBoostEffectCrappy);
				pregameBoost.executeBoostAction = () => {
					List<string> spawnItemList = new List<string> ();
					spawnItemList.Add ("r");
					SpawnItems (spawnItemList, true);
					enterHandleItems.Dispatch ();
					Release ();
				};
				break;
			}
			//	Block finishing phase as long as the boost animations are playing
			Entitas.Entity item = this.board.GetItemAt (LayerId.Items, 0);
			// The delay sits on the item at index 0 only because some shared entity is needed to
			// carry the block; the item there must exist or this dereference fails.
			Delay delayFinishingPhase = item.EnsureComponent<Delay> (CId.DelayFinishingPhase);

			//	if there is a boost banner to play block the finishing phase accordingly
			delayFinishingPhase.delay = activeBoost != BoostType.RainbowDaysEvent ? RENDER_BOOST_BANNER_DURATION : 0;

			showPreGameBoostBanner.Dispatch (activeBoost);


			audioService.Play (AudioId.PreGameBoostBanner);
			phases.Enter (PhaseType.RenderPregameBoostAnimation);
		}

		/// <summary>
		/// Dispatches the moves prepared for ColorSort, then clears them so a later run cannot
		/// replay the same moves.
		/// </summary>
		void AnimateColorSort ()
		{
			foreach (var moveItemData in pregameBoost.moveItemData) {
				moveItemTo.Dispatch (moveItemData);
			}
			pregameBoost.moveItemData.Clear ();
		}

		/// <summary>
		/// DoubleMeal doubles the set, giving six items instead of three.
		/// </summary>
		List<string> GetItemsToSpawn ()
		{
			// We want to spawn a rainbow gem and a bullet bomb and a big wrecker
			if (events.currentEventType == EventTypeId.DoubleMeal)
				return new List<string> {
					"s",
					"b",
					"r",
					"s",
					"b",
					"r"
				};
			
			return new List<string> {
				"s",
				"b",
				"r"
			};
		}

		void FullChargeCompanion ()
		{
			companion.ChargeToFull ();
			showGameMessage.Dispatch (GameMessageType.Companion, 1);
		}


		/// <summary>
		/// <para>Spawns items on random free indices that are not in the spawning radius of the first
		/// item that gets placed.</para>
		/// <para>Copied from the <see cref="InitBoardStateFromLevelData"/> command.</para>
		/// </summary>
		/// <param name="itemTypes">The list of item types to spawn.</param>
		/// <param name="spawnEverythingInList">If set to <c>true</c> the list of <see cref="itemTypes"/>
		/// will be consumed empty.
		/// If <c>false</c> the items in the collection will only be taken at random and the collection
		/// will keep its contents.</param>
		/// <param name="count">Defines how many items should be spawned. If not defined or set to -1,
		/// then the number of items the <see cref="itemTypes"/> collection contains.</param>
		public void SpawnItems (List<string> itemTypes, bool spawnEverythingInList, int count = -1)
		{
			//	find out all normal colored indices
			IList<int> indices = itemHelper.GetIndices (ItemTypeId.Normal);

			//	remove all protected indices
			for (int i = indices.Count - 1; i >= 0; i--) {
				int idx = indices [i];
				if (itemHelper.IsBlocked (idx))
					indices.Remove (idx);
			}

			//	shuffle the collection of indices
			indices.Shuffle ();

			// The default of -1 means one spawn per entry in itemTypes.
			if (count == -1) {
				count = itemTypes.Count;
			}

			//	consume all items in the items id collection
			for (int i = 0; i < count; i++) {
				
				if (indices.Count == 0 || itemTypes.Count == 0) {
					break;
				}
				
				int idx = indices.Pop ();
				//	in the list of indices it moves a few indices to the back. this must happen because of where future gems
				//	are spawning. Since they can be spawned next to the first gem that spawned in this process, we try to cover this
				//	by making sure no gems are spawned next to each other
				MoveNeighboursToEndOfList (indices, idx);

				bool shouldAnimatedDissolveAndBounce = true;
				float spawnDuration = 0.4f;

				Entitas.Entity gem = board.GetItemAt (LayerId.Items, idx);
				string type;

				if (spawnEverythingInList) {
					// Pop consumes the list, so with spawnEverythingInList the caller's list ends
					// up emptied.
					type = itemTypes.Pop ();
				} else {
					type = itemTypes.Random ();
				}
                
				// Removal runs before spawn because SpawnItem resets the same entity at idx with
				// RemoveAllComponents.
				RemoveNormalGem (gem, shouldAnimatedDissolveAndBounce, spawnDuration);
				SpawnItem (type, shouldAnimatedDissolveAndBounce, spawnDuration, idx);
			}
		}


		/// <summary>
		/// Each neighbour still among the candidates is moved to the end, which pushes it behind
		/// the remaining candidates; Pop takes from the end, so this only keeps neighbours apart if
		/// Pop takes from the front.
		/// </summary>
		void MoveNeighboursToEndOfList (IList<int> indices, int index, int radius = 1)
		{
			//	get all neighbors of start board index
			IList<IList<int>> neighborIndices = board.GetNeighborIndicesInRadius (index, radius);

			for (int i = 0; i < neighborIndices.Count; i++) {
				IList<int> ni = neighborIndices [i];
				for (int j = 0; j < ni.Count; j++) {
					int nj = ni [j];
					if (indices.Contains (nj)) {
						
						indices.Remove (nj);
						indices.Add (nj);
					}
				}
			}
		}


		void RemoveNormalGem (Entitas.Entity gem, bool shouldAnimatedDissolveAndBounce, float spawnDuration)
		{
			//	Prepare the gem to be removed by setting an animation delay if set
			if (shouldAnimatedDissolveAndBounce) {
				Delay baseDelay = gem.EnsureComponent<Delay> (CId.ItemEventsBaseDelay);
				baseDelay.delay = spawnDuration;
			}

			//	remove and score gem – if necessary that will happen at the same time the item gets dissolved
			//	do not scoreRemoval is mandatory
			//	removeView has to be set to FALSE if the gem removal is that not dissolved
			removeAndScoreItem.Dispatch (gem, new RemoveAndScoreItem.Options { 
				removeView = !shouldAnimatedDissolveAndBounce, 
				spawnItem = false 
			});
			dissolveItem.Dispatch (gem);
		}

		void SpawnItem (string type, bool shouldAnimatedDissolveAndBounce, float spawnDuration, int index)
		{
			Entitas.Entity gem = this.board.GetItemAt (LayerId.Items, index);
			gem.RemoveAllComponents ();

			// New items start their move from board cell (3, 4) and fly to their target index.
			int from = board.GetIndex (3, 4);
			InitItemOptionsVO initOptional = new InitItemOptionsVO ();
			initOptional.initFromLevelData = false;
			initItem.Dispatch (gem, type, from, initOptional);

			MoveItemData data = new MoveItemData ();
			data.duration = spawnDuration;
			data.item = gem;
			data.targetIndex = index;
			data.shouldBounce = shouldAnimatedDissolveAndBounce;
			moveItemTo.Dispatch (data);

			// Moves the spawned item to the ItemsSwap sorting layer, presumably so it draws above
			// neighbours while flying in.
			ItemEvents itemEvents = gem.EnsureComponent<ItemEvents> (CId.ItemEvents);
			ItemEvents.Event evt = new ItemEvents.Event ();
			evt.id = ItemEventId.SetSortingLayer;
			evt.options ["target_layer"] = LayerId.ItemsSwap;
			itemEvents.events.Add (evt);
		}
	}
}
