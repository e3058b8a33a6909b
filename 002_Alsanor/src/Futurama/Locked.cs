/*
 * Component storing pairs of component id and component instance in lockedComponents.
 */
using System.Collections.Generic;
using Entitas;

namespace Alsanor.Futurama
{
    public class Locked : FuturamaComponent
	{
		public Locked () {}
		public List<KeyValuePair<int, IComponent>> lockedComponents = new List<KeyValuePair<int, IComponent>>();
			
	}
}
