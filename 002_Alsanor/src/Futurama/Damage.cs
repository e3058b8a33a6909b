/*
 * Component holding a hitpoint amount and a flag to destroy.
 */
using Entitas;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class Damage : FuturamaComponent 
	{
		public Damage () {}

		public bool destroy;
		public int hitpoints;
	}
}
