using System.Collections.Generic;
using strange.extensions.command.impl;
using UnityEngine;

namespace Alsanor.Futurama {

	/// <summary>
	/// Replaces a removed item with an empty of its layer and marks it for destruction and scoring.
	/// </summary>
	public class RemoveAndScoreItem : Command {

		public class Options {
			public bool removeView = false;
			public bool spawnItem;
		}

		public RemoveAndScoreItem () {}

		[Inject]
		public Entitas.Entity item { get; set; }
		[Inject]
		public RemoveAndScoreItem.Options options { get; set; }
		[Inject]
		public IEntityCache repo { get; set; }
		[Inject]
		public IBoard board { get; set; }
		[Inject]
		public IItemFactory itemFactory { get; set; }
		[Inject]
		public HandleSpawnItemSignal spawnItem { get; set; }
		[Inject]
		public UnlockChestSignal unlockChest { get; set; }
		[Inject]
		public IColors colors { get; set; }
		[Inject]
		public InitBordersSignal initBorders { get; set; }

		public override void Execute () {
			BoardPosition boardPosition = item.GetComponent<BoardPosition>(CId.BoardPosition);
			int index = boardPosition.index;
			LayerId layer = boardPosition.layerId;

			//spawn the new item
			if (options.spawnItem && item.HasComponent(CId.SpawnItem)) {
				spawnItem.Dispatch(index, item);
			}else if (board.GetItemAt(layer, index) == item) {
				Entitas.Entity empty = repo.CreateEntity();
				//setup empty based on item layer
				float emptyDelay = !item.HasComponent(CId.ItemEventsBaseDelay) ? 0.0f : item.GetComponent<Delay>(CId.ItemEventsBaseDelay).delay;
				if (layer == LayerId.Items){
					itemFactory.InitEmptyItem(empty, index, layer);
				}else if (layer == LayerId.Fields) {
					itemFactory.InitNormalField(empty, index);
					//set item on the Items layer to empty if it is none or window
					HandleContainedItem(index);
					initBorders.Dispatch(new List<int> { index});
					// The field view is added after the removed item's delay so the empty doesn't
					// appear before the removal animation.
					empty.RemoveComponent(CId.AddItemView);
					empty.AddComponent<DelayedAddItemView>(CId.DelayedAddItemView).delay = emptyDelay;
				} else{
					itemFactory.InitNoneItem(empty, index, layer);
				}
				//replace current item with new empty
				board.SetItemAt(layer, empty, index);

			
				//if the item is a chest key, add the locked key to unlock the chests	
				if (item.HasComponent(CId.Unlocking)) {
					ItemColor itemColor = item.GetComponent<ItemColor>(CId.ItemColor);
					// Removing a key item unlocks one hitpoint of the chest of its colour.
					unlockChest.Dispatch(itemColor.id, 1, emptyDelay);
				}
                
			}else {
				//We dont handle removed items that are not connected anymore
				Log.InfoFormat("Item at {0} is not conntected to the board. No empty is created.", index);
			}

			//make sure the removed item doesn't receive more damage or removals
			item.PreventComponent(CId.Damage);

			//make sure item is moved to destroyed space
			item.EnsureComponent(CId.ToBeRemoved);
			
			//make sure item is removed before spawning new ones
			if (!item.HasComponent(CId.PreventScoring)) {
				// Items with PreventScoring are neither destroyed nor scored here.
				item.EnsureComponent(CId.Destroyed);
			}
			//schedule item for scoring
            if(!item.HasComponent(CId.PreventScoring))
            {
				item.EnsureComponent<ToBeScored>(CId.ToBeScored);

				//Scores colors for example in the bossfight scoreview
				if (item.HasComponent(CId.ItemColor))
				{
					var colorId = item.GetComponent<ItemColor>(CId.ItemColor).id;
					item.EnsureComponent<ScoreColor>(CId.ScoreColor).color = colors.GetColor(colorId);
				}
			}

			//remove view from item if it is requested
			if (options.removeView && item.HasComponent(CId.ViewComponent)) {
				//avoid new items from receiving a view before they are created
				item.PreventComponent(CId.AddItemView);

				ViewComponent viewComponent = item.RemoveComponent<ViewComponent>(CId.ViewComponent);
				if (viewComponent.view != null) {
					viewComponent.view.Remove();
				}
			}
		}

		private void HandleContainedItem(int index) {
            
            Entitas.Entity containedItem = board.GetItemAt(LayerId.Items, index);
			if (containedItem.HasComponent(CId.ItemType)) {
				if (containedItem.GetComponent<ItemType>(CId.ItemType).id == ItemTypeId.None || containedItem.GetComponent<ItemType>(CId.ItemType).id == ItemTypeId.Window) {
					itemFactory.InitEmptyItem(containedItem, index, LayerId.Items);
				}
			}
		}
	}
}
