/*
 * Component holding the EffectId of a triggered effect.
 */
using Entitas;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class TriggeredEffect : FuturamaComponent
	{
		public TriggeredEffect() {}

		public EffectId id { get; set; }
	}
}
