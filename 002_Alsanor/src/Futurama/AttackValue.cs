/*
 * Component holding a single integer attack amount.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	public class AttackValue : FuturamaComponent 
	{
		public AttackValue () {}

		public int amount { get; set; }
	}
}
