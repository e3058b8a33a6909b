/*
 * Parameterless StrangeIoC signal that listeners recognise through its type.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;

	public class HandleColorSortSignal: Signal
	{
	}
}
