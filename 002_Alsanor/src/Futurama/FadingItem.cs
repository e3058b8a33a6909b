/*
 * Component for fading from one value to another over a duration while tracking elapsed time;
 * easing defaults to linear.
 */
using Entitas;
using UnityEngine;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class FadingItem : FuturamaComponent
	{
		public EquationDelegate equation = Equations.Linear;

		public FadingItem() {}

		public float from { get; set; }
		public float to { get; set; }
		public float duration { get; set; }
		public float elapsed { get; set; }
		
	}
}
