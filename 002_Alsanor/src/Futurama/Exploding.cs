/*
 * Component holding an explosion radius, an amount, and whether every layer is destroyed.
 */
using Entitas;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class Exploding : FuturamaComponent
	{
		public Exploding() {}

		public int radius { get; set; }
        public int amount { get; set; }
        public bool destroyAllLayers { get; set; }
	}
}
