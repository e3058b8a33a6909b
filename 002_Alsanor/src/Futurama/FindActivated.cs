/*
 * Appends every entity that GetItemsAt returns for each board index 0 to count-1 and that has an
 * Activated component to the injected list. The list is not cleared first, so the caller's
 * existing entries stay.
 */
using UnityEngine;
using strange.extensions.command.impl;
using Alsanor.Utils;

using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public class FindActivated : Command
    {
        [Inject]
        public IList<Entity> activatedItems { get; set; }

        [Inject]
        public IBoard board { get; set; }

        public override void Execute()
        {
            for (int index = 0; index < board.count; index++)
            {
                CheckItemsAt(index);
            }
        }

        private void CheckItemsAt(int index)
        {
            var items = board.GetItemsAt(index);
            foreach (Entity item in items)
            {
                if (item.HasComponent(CId.Activated))
                {
                    activatedItems.Add(item);
                }
            }
        }
    }
}
