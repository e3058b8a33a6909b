/*
 * Component holding a vending machine's config type, content item type, charges, hitpoints and
 * color.
 */
using Alsanor.Futurama.Model.Game;
using Alsanor.Futurama.Model;

namespace Alsanor.Futurama
{
    using UnityEngine;

    public class VendingMachineComponent : FuturamaComponent
	{
		public VendingMachineComponent() {}

		public string configType { get; set; }
		public ItemTypeId contentType { get; set; }
		public int charges { get; set; }
        public int hitpoints { get; set; }
		public ColorId colorId { get; set; }
    }
}
