/*
 * Component holding an entity's screen position as x and y floats.
 */
namespace Alsanor.Futurama
{
    using UnityEngine;

    public class ScreenPosition : FuturamaComponent 
	{
		public ScreenPosition() {}

		public float x { get; set; }
		public float y { get; set; }
	}
}
