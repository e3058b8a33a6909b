/*
 * Marks an entity as activated; the constructor defaults fromIndex to -1 and color to
 * ColorId.None.
 */
using Entitas;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class Activated : FuturamaComponent
	{
		public Activated() {
            fromIndex = -1;
            color = ColorId.None;
		}

		public int fromIndex { get; set; }
		public ColorId color { get; set; }
	}
}
