/*
 * Fills one board cell's three layer entities from the level. Execute handles the field, item and
 * cover entities for the injected index, in that order. It picks each one's type from the level,
 * or a fixed type string when the stack is not visible, and initializes it through IItemFactory or
 * InitItemSignal. It then queues a Hide event on each of the three.
 */
using strange.extensions.command.impl;
using Alsanor.Utils;
using Entitas;
using System.Collections.Generic;
using Alsanor.Futurama;
using UnityEngine;

namespace Alsanor.Futurama
{
	/// <summary>
	/// all 3 layers (fields, items and covers) are fitted together into a thing called 'itemStack'
	/// "InitBoardItemStack" is a command that reads the level config and initializes the passed entities of each layer.
	/// </summary>
	public class InitBoardItemStack : Command
	{
		[Inject] public int index { get; set; }
		[Inject] public IDictionary<LayerId, Entity> entities { get; set; }
		[Inject] public bool isVisible { get; set; }
		[Inject] public IBoard board { get; set; }
		[Inject] public ILevel level { get; set; }
		[Inject] public InitItemSignal initItem { get; set; }
		[Inject] public IItemFactory itemFactory { get; set; }

		public override void Execute()
		{
			AddField(entities[LayerId.Fields]);
			AddItem(entities[LayerId.Items]);
			AddCover(entities[LayerId.Covers]);
		}

		private void AddField(Entity item)
		{
			// Invisible stacks skip the level lookup entirely and always get these fixed type
			// strings.
			string itemType = isVisible ? GetItemType("fields") : "-";
			itemFactory.InitField(item, itemType, index, true);
			AddHideEvent(item);
		}

		private void AddItem(Entity item)
		{
			string itemType = isVisible ? GetItemType("items") : "G";
			initItem.Dispatch(item, itemType, index, new InitItemOptionsVO{initFromLevelData = true});
			AddHideEvent(item);
		}

		private void AddCover(Entity item)
		{
			// Covers fall back to "-" when the level has no entry for the cell, while fields and
			// items pass a null type on.
			string itemType = isVisible ? GetItemType("covers", "-") : "-";
			itemFactory.InitCover(item, itemType, index, true);
			AddHideEvent(item);
		}

		private string GetItemType(string layerId, string defValue = null)
		{
			int x = board.GetGridX(index);
			// The level row is the board row plus scrollOffset, so board row 2 with an offset of 5
			// reads level row 7.
			int y = board.GetGridY(index) + board.scrollOffset;
			return level.GetFromLayer(layerId, "types", x, y) ?? defValue;
		}

		private void AddHideEvent(Entity item)
		{
			ItemEvents events = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			events.events.Add(new ItemEvents.Event { id = ItemEventId.Hide });
		}
	}
}
