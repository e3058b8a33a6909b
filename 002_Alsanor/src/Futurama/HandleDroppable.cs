/*
 * Takes droppable items that stand on an exit cell off the board. Each one registers one hitpoint
 * lost and is marked for scoring unless PreventScoring is present. It is then removed through
 * removeAndScoreItem with no view removal and no spawn, and its dissolve animation is dispatched.
 * Next it is added to exitingItems and its exit sound plays, and a new empty item is created at
 * its index.
 */
using Entitas;
using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class HandleDroppable : Command
	{
		[Inject] public IList<Entity> exitingItems { get; set; }
		[Inject] public IBoard board { get; set; }
		[Inject] public RemoveAndScoreItemSignal removeAndScoreItem { get; set; }
		[Inject] public IAudioService audioService { get; set; }
		[Inject] public IEntityCache entityCache { get; set; }
		[Inject] public IItemFactory itemFactory { get; set; }
		[Inject] public ISettings settings { get; set; }
		[Inject] public AnimateDissolveItemSignal dissolveItem { get; set; }

		public override void Execute()
		{
			for (int i = 0; i < board.allIndices.Count; i++) {
				var item = board.GetItemAt(LayerId.Items, i);

				if (item.HasComponent(CId.Droppable) && IsOnExit(i)) {
					RegisterHitpointsLost registeredDamage = item.EnsureComponent<RegisterHitpointsLost>(CId.RegisterHitpointsLost);
					registeredDamage.amount = 1;

					if (!item.HasComponent(CId.PreventScoring)) {
						item.EnsureComponent<ToBeScored>(CId.ToBeScored);
					}

					removeAndScoreItem.Dispatch(item, new RemoveAndScoreItem.Options {
						removeView = false,
						spawnItem = false
					});

					dissolveItem.Dispatch(item);
					exitingItems.Add(item);

					var soundComponent = item.GetComponent<PlaySound>(CId.PlaySoundAtDroppableExit);
					audioService.Play(soundComponent.audioId);

					var emptyItem = entityCache.CreateEntity();
					itemFactory.InitEmptyItem(emptyItem, i, LayerId.Items);
				}
			}
		}

		/// <summary>
		/// True if any item in any layer at the index has an Exit component.
		/// </summary>
		private bool IsOnExit(int index)
		{
			var isOnExit = false;
			var items = board.GetItemsAt(index);

			foreach (var item in items) {
				if (item.HasComponent(CId.Exit)) {
					isOnExit = true;
					break;
				}
			}

			return isOnExit;
		}
	}
}
