/*
 * StrangeIoC signal without arguments, identified to listeners by its type.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;

	public class RotateCannonsSignal: Signal
	{
	}
}
