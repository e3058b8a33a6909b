/*
 * Stores an int-to-int connection per LayerId and reads it back by index.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	public interface IConnections
	{
		void AddConnection(LayerId layerId, int from, int to);
		int GetConnection(LayerId layerId, int index);
	}
}
