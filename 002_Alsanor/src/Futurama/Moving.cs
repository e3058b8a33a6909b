/*
 * Component for a tween from a start point to a target point over a duration after a delay,
 * tracking elapsed time; easing defaults to quadratic ease-in.
 */
using Entitas;
using UnityEngine;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class Moving : FuturamaComponent
	{
		public EquationDelegate equation = Equations.QuadEaseIn;

		public Moving() {}

		public float startX { get; set; }
		public float startY { get; set; }
		public float targetX { get; set; }
		public float targetY { get; set; }
		public float duration { get; set; }
		public float elapsed { get; set; }
		public float delay { get; set; }
	}
}
