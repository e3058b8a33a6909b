/*
 * Component holding a single Unity Color value.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	public class ScoreColor : FuturamaComponent
	{
		public Color color;
	}
}
