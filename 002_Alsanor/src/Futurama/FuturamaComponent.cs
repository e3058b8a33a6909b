/*
 * Common base for this game's components, adding nothing to IComponent.
 */
using Entitas;

namespace Alsanor.Futurama
{
	public class FuturamaComponent : IComponent
	{
		public FuturamaComponent() {}
	}
}
