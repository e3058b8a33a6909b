/*
 * Component listing pairs of board layer and integer in componentsToLock.
 */
using Alsanor.Futurama.Model;

namespace Alsanor.Futurama
{
    using System.Collections.Generic;

    public class Locking : FuturamaComponent
	{
		public Locking() {}
		public List<KeyValuePair<LayerId, int>> componentsToLock = new List<KeyValuePair<LayerId, int>>();
	}
}
