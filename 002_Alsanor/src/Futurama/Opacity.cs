/*
 * Component holding a target alpha and a tween time.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	public class Opacity : FuturamaComponent
	{
		public Opacity() {}

		public float alpha { get; set; }
		public float tweenTime { get; set; }
	}
}
