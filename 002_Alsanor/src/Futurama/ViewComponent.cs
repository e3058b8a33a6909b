/*
 * Component pairing a prefab id with the IComponentView attached to the entity.
 */
using Alsanor.Futurama;
using Alsanor.Futurama.Model;

namespace Alsanor.Futurama
{
    using UnityEngine;

    public class ViewComponent : FuturamaComponent
	{
		public ViewComponent() {}

		public string prefabId { get; set; }
		public IComponentView view { get; set; }
	}
}
