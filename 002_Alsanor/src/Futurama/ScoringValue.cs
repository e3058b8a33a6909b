/*
 * Component holding a single integer scoring amount.
 */
using Entitas;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class ScoringValue : FuturamaComponent
	{
		public ScoringValue() {}

		public int amount { get; set; }
	}
}
