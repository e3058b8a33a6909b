/*
 * Climber state with climb and spawn flags and the entities that reached the top.
 */
using System.Collections.Generic;
using Entitas;

namespace Alsanor.Futurama
{
	public interface IClimber
	{
		bool shouldClimb { get; set; }
		bool shouldSpawn { get; set; }
		IList<Entity> climbersReachedTop { get; }
	}
}
