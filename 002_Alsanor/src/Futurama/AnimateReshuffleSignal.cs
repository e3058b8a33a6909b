/*
 * StrangeIoC signal that passes a list of Entitas entities to its listeners.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;
	using System.Collections.Generic;
	using Entitas;

	public class AnimateReshuffleSignal: Signal<List<Entity>>
	{
	}
}
