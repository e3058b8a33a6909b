/*
 * Exposes a readable list of Entitas entities named items.
 */
using Entitas;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public interface INibblonian
	{
		List<Entity> items { get; }
	}
}
