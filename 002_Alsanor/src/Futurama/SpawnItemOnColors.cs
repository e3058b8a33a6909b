using UnityEngine;

using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Futurama {

	/// <summary>
	/// Replaces every cell of the chosen colours with a new item of itemType, spawning them one
	/// after another.
	/// </summary>
	public class SpawnItemOnColors : HandleColors {
		
		public SpawnItemOnColors () { }

		[Inject]
		public string itemType { get; set; }

		[Inject]
		public int startIndex { get; set; }

		[Inject]
		public HitAllLayersSignal hitAllLayers { get; set; }
		[Inject]
		public RemoveAndScoreItemSignal removeAndScoreItem { get; set; }
		[Inject]
		public AnimateDissolveItemSignal dissolveItem { get; set; }
		[Inject]
		public InitItemSignal initItem { get; set; }
		[Inject]
		public IItemHelper itemHelper { get; set; }
		[Inject]
		public MoveItemToSignal moveItemTo { get; set; }
		[Inject]
		public ISettings settings { get; set; }
		[Inject]
		public IAudioService audioService { get; set; }

		private float _currentDelay;

		public override void Execute () {
			_currentDelay = 0.0f;
			base.Execute();
		}

		protected override void HandleColor(int index){
			//Items from rain are not spawned on fields with prevent rain spawning component
			if(board.HasComponentAt(index, CId.PreventRainSpawning))
			{
				// Cells that prevent rain spawning are only hit.
				hitAllLayers.Dispatch(index, false);	
			}else
			{
				Entity oldItem = board.GetItemAt(LayerId.Items, index);

				// Some items should be removed with a delay (e.g the drone item)
				// The new item should spawn directly after the delay so a delay offset for this items is needed
				Delay delay = oldItem.EnsureComponent<Delay>(CId.ItemEventsBaseDelay);
				// Staggers each removal by the spawns queued before it.
				delay.delay += _currentDelay;

				// Register hitpoint, so the items get destroyed after the initial shot of the drone items
				RegisterHitpointsLost hitpointHandler = oldItem.EnsureComponent<RegisterHitpointsLost>(CId.RegisterHitpointsLost);
				hitpointHandler.amount ++;

				// Remove items
				removeAndScoreItem.Dispatch(oldItem, new RemoveAndScoreItem.Options{ removeView = false, spawnItem = false});

				dissolveItem.Dispatch(oldItem);

				// Create new item
				Entity newItem = board.GetItemAt(LayerId.Items, index);
				initItem.Dispatch(newItem, itemType, startIndex, new InitItemOptionsVO{ initFromLevelData = false });
                if (newItem.HasComponent(CId.Exploding)) {
                    Exploding exploding = newItem.GetComponent<Exploding>(CId.Exploding);
                    exploding.amount = 1;
                }
				// The spawned item is neither scored nor activated again by this power.
				newItem.AddComponent(CId.PreventScoring);
				newItem.AddComponent<Activated>(CId.Activated);
				if (newItem.HasComponent(CId.BoardItemLayer)) {
					newItem.GetComponent<BoardItemLayer>(CId.BoardItemLayer).delayRendering = false;
				}

				MoveTo(newItem, index, settings.view.rainItemSpawnDuration, _currentDelay);
				_currentDelay += settings.view.rainItemSpawnDuration;

				Delay itemDelay = newItem.EnsureComponent<Delay>(CId.ItemEventsBaseDelay);
				// Waits for the whole sequence, e.g. 5 colour cells at 0.2 s wait 1 s.
				itemDelay.delay = settings.view.rainItemSpawnDuration * colorIndices.Count;

				audioService.Play(AudioId.RainSpawning, CharacterId.Default, -1, _currentDelay + settings.view.rainItemSpawnDuration);
			}
		}
		private void MoveTo(Entity item, int targetIndex, float duration, float delay) {
			MoveItemData moveItemData = new MoveItemData();
			moveItemData.duration = duration;
			moveItemData.item = item;
			moveItemData.targetIndex = targetIndex;
			moveItemData.delay = delay;
			moveItemTo.Dispatch(moveItemData);
		}
	}
}
