/*
 * Component holding a delay and the time passed so far.
 */
using Entitas;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class DelayedAddItemView : FuturamaComponent
	{
		public DelayedAddItemView() {

		}

		public float delay;
		public float timePassed;
	}
}
