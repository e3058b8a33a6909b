/*
 * Component holding an integer amount of hitpoints lost.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	public class RegisterHitpointsLost : FuturamaComponent 
	{
		public RegisterHitpointsLost () {}

		public int amount;
	}
}
