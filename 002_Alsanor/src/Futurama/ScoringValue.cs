using Entitas;
using UnityEngine;
using Alsanor.Futurama.Game.Cmd;

namespace Alsanor.Futurama
{
	/// <summary>
	/// amount starts at 0 until it is set.
	/// </summary>
	public class ScoringValue : FuturamaComponent
	{
		public ScoringValue() {}

		public int amount { get; set; }
	}
}
