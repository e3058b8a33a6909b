/*
 * Component holding the ColorId of an item.
 */
using Alsanor.Futurama.Model.Game;

namespace Alsanor.Futurama
{
    using UnityEngine;

    public class ItemColor : FuturamaComponent
	{
		public ItemColor() {}

		public ColorId id { get; set; }
	}
}
