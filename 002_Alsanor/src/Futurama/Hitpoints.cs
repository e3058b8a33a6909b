/*
 * Component holding a single integer hitpoint amount.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	public class Hitpoints : FuturamaComponent
	{
		public Hitpoints () {}

		public int amount { get; set; }
	}
}
