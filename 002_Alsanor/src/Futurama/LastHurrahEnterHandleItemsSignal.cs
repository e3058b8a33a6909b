/*
 * Argument-free StrangeIoC signal, distinguished from others by its type alone.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;

	public class LastHurrahEnterHandleItemsSignal: Signal
	{
	}
}
