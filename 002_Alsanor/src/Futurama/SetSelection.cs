/*
 * Marks a board cell as selected or idle by queuing an item event on its Fields-layer entity;
 * indices outside 0 to count-1 are ignored.
 */
using strange.extensions.command.impl;
using UnityEngine;
using Entitas;

namespace Alsanor.Futurama
{
	internal class SetSelection : Command
	{
		[Inject]
		public int index { get; set; }

		[Inject]
		public bool selected { get; set; }

		[Inject]
		public IBoard board { get; set; }

		public override void Execute()
		{
			if (index >= 0 && index < board.count)
			{
				// The event goes on the field under the item, not on the item itself.
				var field = board.GetItemAt(LayerId.Fields, index);

				var evt = new ItemEvents.Event()
				{
					id = selected ? ItemEventId.Selected : ItemEventId.Idle,
				};

				var itemEvents = field.EnsureComponent<ItemEvents>(CId.ItemEvents);
				itemEvents.events.Add(evt);
			}
		}
	}
}
