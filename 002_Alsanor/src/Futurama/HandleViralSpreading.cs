/*
 * Performs one viral spread step. Execute clears viralSpread.isSpreading, then scans board cells
 * in shuffled order for a Viral item whose stack is not blocked by PreventViralSpread. It tries
 * that cell's neighbours in shuffled order. The first Infectable neighbour without a blocking
 * cover is removed without scoring. A new viral item, created at the source cell with the source's
 * hitpoints, then flies onto that neighbour. At most one spread happens per call.
 */
using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;
using UnityEngine;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class HandleViralSpreading : Command
	{
		[Inject]
		public IViralSpread viralSpread { get; set; }
		[Inject]
		public IItemFactory itemFactory { get; set; }
		[Inject]
		public IBoard board { get; set; }
		[Inject]
		public IAudioService audioService { get; set; }
		[Inject]
		public MoveItemToSignal moveItemTo { get; set; }
		[Inject]
		public ISettings settings { get; set; }
		[Inject]
		public IEntityCache itemCache { get; set; }
		[Inject]
		public RemoveAndScoreItemSignal removeAndScore { get; set; }
		[Inject]
		public IItemHelper itemHelper { get; set; }
		[Inject]
		public IRound round { get; set; }

		public override void Execute()
		{
			viralSpread.isSpreading = false;

			List<int> indices = new List<int>(board.allIndices);
			indices.Shuffle();
			bool spread = false;

			// The !spread condition in both loops ends the whole search after the first infection.
			for (int i = 0, ii = indices.Count; i < ii && !spread; i++) {
				int index = indices[i];
				IList<Entity> items = board.GetItemsAt(index);
				// The stack is indexed by LayerId.Items, so it is expected to hold an entry per
				// layer.
				Entity item = items[(int)LayerId.Items];
				if (item.HasComponent(CId.Viral) && !items.HasComponent(CId.PreventViralSpread)) {
					IList<int> neighbors = board.GetNeighborIndices(index);
					neighbors.Shuffle();
					for (int j = 0, jj = neighbors.Count; j < jj && !spread; j++) {
						int neighborIndex = neighbors[j];
						Entity neighborItem = board.GetItemAt(LayerId.Items, neighborIndex);
						Entity neighborCover = board.GetItemAt(LayerId.Covers, neighborIndex);
						if (neighborItem.HasComponent(CId.Infectable) && !neighborCover.HasComponent(CId.PreventViralSpread)) {
							Entity spreadingItem = itemCache.CreateEntity();
							// The new virus copies the source's hitpoints, defaulting to 1.
							int hitpoints = item.HasComponent(CId.Hitpoints) ? item.GetComponent<Hitpoints>(CId.Hitpoints).amount : 1;
							// Initialised at the source index; the moveItemTo dispatch below
							// carries it to the neighbour.
							itemFactory.InitViralItem(spreadingItem, index, false, hitpoints);
							
							// Set before removeAndScore so the removal scores nothing; the view is
							// kept and no replacement spawns, since the new virus takes the cell.
							neighborItem.AddComponent(CId.PreventScoring);
							removeAndScore.Dispatch(
								neighborItem,
								new RemoveAndScoreItem.Options {
									removeView = false,
									spawnItem = false
								});
							// Records the neighbour's full hitpoints as lost, or 1 without a
							// Hitpoints component.
							int registeredHitpoints = neighborItem.HasComponent(CId.Hitpoints) ? neighborItem.GetComponent<Hitpoints>(CId.Hitpoints).amount : 1;
							neighborItem.EnsureComponent<RegisterHitpointsLost>(CId.RegisterHitpointsLost)
								.amount = registeredHitpoints;

							AddItemEvent(neighborItem);
							
							moveItemTo.Dispatch(new MoveItemData {
								item = spreadingItem,
								targetIndex = neighborIndex,
								duration = settings.view.snapInDuration * 2,
								easing = Equations.CircEaseIn
							});

							audioService.Play(AudioId.ViralSpread, CharacterId.Default);
							spread = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Queues a Remove event on the entity, creating its ItemEvents container if absent.
		/// </summary>
		void AddItemEvent(Entity item)
		{
			ItemEvents container = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			
			ItemEvents.Event remove = new ItemEvents.Event { 
				id = ItemEventId.Remove
			};
			container.events.Add(remove);
		}
	}
}
