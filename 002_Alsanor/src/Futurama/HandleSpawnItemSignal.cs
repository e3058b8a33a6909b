/*
 * StrangeIoC signal passing an int and an Entitas Entity together.
 */
namespace Alsanor.Futurama
{
	using Entitas;
	using strange.extensions.signal.impl;

	public class HandleSpawnItemSignal : Signal<int, Entity>
	{
	}
}
