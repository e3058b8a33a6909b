/*
 * StrangeIoC signal without arguments, bound by its distinct class.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;

	public class HandleEndOfMoveSignal: Signal
	{
	}
}
