/*
 * Component holding a single float delay value.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	public class Delay : FuturamaComponent {
		public Delay() {}

		public float delay;
	}
}
