/*
 * StrangeIoC signal that passes one float to its listeners.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;

	public class UpdateMovesUISignal: Signal<float>
	{
	}
}
