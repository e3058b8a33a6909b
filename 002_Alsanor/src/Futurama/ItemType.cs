/*
 * Component holding the ItemTypeId of an item.
 */
using Alsanor.Futurama.Model.Game;

namespace Alsanor.Futurama
{
    using UnityEngine;

    public class ItemType : FuturamaComponent
	{
		public ItemType() {}

		public ItemTypeId id { get; set; }
	}
}
